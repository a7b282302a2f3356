using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's input commands. Each sets its input and runs one frame unless it says otherwise:
/// mouse X Y, press B, release B, click B (down, then up in the next frame), key K [N] (held N
/// frames), scroll D, type TEXT (\b is backspace), wait N (frames with no new input), show (prints
/// the screen as text and runs no frame).
/// </summary>
public static class Commands
{
    /// <summary>Returns what the command prints.</summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int Number(int index, int otherwise = 1) => words.Length > index ? int.Parse(words[index], CultureInfo.InvariantCulture) : otherwise;
        switch (words.FirstOrDefault())
        {
            case null:
                return string.Empty;
            case "mouse":
                Host.SetInput(mouse: new Vector3(Number(1), Number(2)));
                break;
            case "press":
                Host.SetInput(press: Number(1));
                break;
            case "release":
                Host.SetInput(release: Number(1));
                break;
            case "click":
                Host.SetInput(press: Number(1));
                Host.Frame();
                Host.SetInput(release: Number(1));
                break;
            case "key":
                for (int i = 0; i < Number(2); i++)
                {
                    Host.SetInput(key: Enum.Parse<KeyCode>(words[1]));
                    Host.Frame();
                }
                return string.Empty;
            case "scroll":
                Host.SetInput(scroll: float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "type":
                Host.SetInput(typed: line.Trim().Substring(4).TrimStart().Replace("\\b", "\b"));
                break;
            case "wait":
                for (int i = 0; i < Number(1); i++)
                {
                    Host.Frame();
                }
                return string.Empty;
            case "show":
                return Host.Show();
            default:
                return "unknown command: " + line + Environment.NewLine;
        }
        Host.Frame();
        return string.Empty;
    }
}
