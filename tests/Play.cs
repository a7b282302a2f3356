using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the player's own scenes from a fresh start, in a temporary working directory that
/// holds Maps/1942.dw, with the player's input commands.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string previous = Directory.GetCurrentDirectory();
    readonly string folder = Directory.CreateTempSubdirectory("dice-").FullName;

    protected Play()
    {
        Directory.CreateDirectory(Path.Combine(folder, "Maps"));
        Directory.CreateDirectory(Path.Combine(folder, "Saves"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Maps", "1942.dw"), Path.Combine(folder, "Maps", "1942.dw"));
        Directory.SetCurrentDirectory(folder);
        Host.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(folder, true);
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Commands.Run));

    protected static void Menu() => LoadAndWait("MainMenu");

    protected static HexPosition Hex(int x, int y) => new HexPosition(x, y);

    /// <summary>Clicks a screen point, then waits for the scene change's fade.</summary>
    protected static void ClickAndWait(int x, int y) => Run($"mouse {x} {y}", "click 0", "wait 70");

    /// <summary>Moves the mouse onto a world point as the main camera shows it.</summary>
    protected static void MouseOn(Vector3 world)
    {
        var at = Camera.main.WorldToScreenPoint(world);
        Run($"mouse {(int)Math.Round(at.x)} {(int)Math.Round(at.y)}");
    }

    /// <summary>Left-clicks the first hex of a game's area.</summary>
    protected static void Click(AreaScript area)
    {
        MouseOn(GameController.LoadedGame.Areas[GameController.I.Areas.IndexOf(area)].HexPositions[0].WorldPosition);
        Run("click 0");
    }

    protected static AreaScript Named(string name) => GameController.I.Areas.Single(a => a.name == name);

    /// <summary>
    /// A board of one-hex areas, three hexes apart so that none touch, joined by the bridges given:
    /// each area "faction:dice", the factions A, B and C.
    /// </summary>
    protected static GameInfo Board(string areas, string bridges = "", int turn = 0, int player = 0)
    {
        var factions = new[] { "A", "B", "C" }.Select((name, i) => new Faction(name, new Color(i / 2f, 0, 1), 0)).ToArray();
        var hexAreas = areas.Split(' ').Select(area => area.Split(':').Select(int.Parse).ToArray())
            .Select((area, i) => new HexArea(new[] { new HexPosition(3 * i, 0) }, "Area" + i, area[1], area[0], false)).ToArray();
        var joined = bridges.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(b => b.Split('-').Select(int.Parse).ToArray())
            .Select(b => new Bridge(b[0], b[1])).ToArray();
        return new GameInfo("Test", factions, hexAreas, turn, joined, player);
    }

    /// <summary>Starts the Game scene, or another, on a board, as a Continue button does.</summary>
    protected static void Start(GameInfo game, string scene = "Game")
    {
        GameController.LoadedGame = game;
        GameController.PlayerFaction = game.PlayerFaction;
        GameController.SaveLocation = "Saves/test.dw";
        LoadAndWait(scene);
    }

    protected static void Editor(string map)
    {
        EditorController.MapName = map;
        LoadAndWait("Editor");
    }

    /// <summary>Clicks the editor's text field on a row of its first column, then types.</summary>
    protected static void Field(int row, string text) => Run($"mouse 190 {720 - 25 * row - 12}", "click 0", "type " + text);

    /// <summary>Right-drags across the hexes: an area in the editor.</summary>
    protected static void Draw(params HexPosition[] hexes)
    {
        MouseOn(hexes[0].WorldPosition);
        Run("press 1");
        foreach (var hex in hexes.Skip(1))
        {
            MouseOn(hex.WorldPosition);
        }
        Run("release 1", "wait 1");
    }

    /// <summary>Writes the board as a save and continues it from the main menu.</summary>
    protected static void Continue(GameInfo game)
    {
        game.SaveGame("Saves/test.dw");
        Menu();
        ClickAndWait(640, 540);
        Assert.Equal("Game", Host.Scene);
    }

    static void LoadAndWait(string scene)
    {
        Host.Load(scene);
        Run("wait 2");
    }

    /// <summary>Runs frames until the condition holds, at most a limit.</summary>
    protected static void Until(Func<bool> condition, int frames = 5000)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Host.Frame();
        }
        Assert.True(condition());
    }
}
