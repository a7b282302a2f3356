// The start, as the Unity player runs the project: registers the scenes, loads MainMenu, then runs
// the input commands read from standard input, one a line, to its end.
using System;

Scenes.Register();
UnityEngine.Host.Load("MainMenu");
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(Commands.Run(line));
}
