/*
 * Drives the game end to end through a scripted player: each test sets up files or a board, then
 * feeds text commands (mouse moves, clicks, keys, waits) to Run and checks the scene, the "show"
 * screen dump or game state. The Play base supplies the scene helpers: Menu, Continue, Start and
 * Editor to enter a scene, Board to build a game, and Named, Click, Until and Loader for lookups
 * and polling. Tests share the Maps and Saves folders, so each one creates or deletes the files it
 * relies on.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the player's scenes and input.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Builds the exact line "show" prints for an opaque black label, so a menu entry can be
    /// matched by its position and text.
    /// </summary>
    static string Label(int x, int y, string text) => $"Label at ({x}, {y}) rgba(0.00, 0.00, 0.00, 1.00) \"{text}\"";

    [Fact]
    public void MainMenuListsMapsAndSavesAndChangesScenesThroughAFade()
    {
        // Copying the map into Saves makes the same map appear both as a save and as a map: at x
        // 640 in the saves column, and at x 208 and 1072 in the two map columns.
        File.Copy("Maps/1942.dw", "Saves/Old game.dw");
        Menu();
        var screen = Run("show");
        Assert.Contains(Label(208, 540, "1942"), screen);
        Assert.Contains(Label(640, 540, "Old game"), screen);
        Assert.Contains(Label(1072, 540, "1942"), screen);

        // Clicking the save starts a fade. Ten frames in, the scene has not changed and a
        // full-screen black overlay at 0.40 alpha is on screen; after the remaining wait the Game
        // scene is loaded and no overlay is left.
        Run("mouse 640 540", "click 0", "wait 10");
        Assert.Equal("MainMenu", Host.Scene);
        Assert.Contains("GUI Texture [0,0 1280x720] rgba(0.00, 0.00, 0.00, 0.40)", Run("show"));
        Run("wait 60");
        Assert.Equal("Game", Host.Scene);
        Assert.DoesNotContain("GUI Texture", Run("show"));

        // The button near the top-left corner goes back to the menu through the same fade.
        Run("mouse 145 45", "click 0", "wait 10");
        Assert.Equal("Game", Host.Scene);
        Run("wait 60");
        Assert.Equal("MainMenu", Host.Scene);
    }

    [Fact]
    public void GenerateGamePlacesEveryFactionOnFifteenToNineteenAreas()
    {
        Menu();
        ClickAndWait(208, 648);
        Assert.Equal("Game", Host.Scene);
        var game = GameController.LoadedGame;
        Assert.InRange(game.Areas.Length, 15, 19);
        // The loaded game data and the area objects spawned in the scene must have the same count.
        Assert.Equal(game.Areas.Length, GameController.I.Areas.Count);
        Assert.Equal(7, game.Factions.Length);
        // Each of the seven faction indices must own at least one area.
        Assert.All(Enumerable.Range(0, 7), faction => Assert.Contains(game.Areas, area => area.Faction == faction));
        Assert.InRange(GameController.PlayerFaction, 0, 6);
        Assert.StartsWith("Saves/Generated ", GameController.SaveLocation);
    }

    [Fact]
    public void NewGameFromAMapJoinsItsAreasByBridgesAndTouchingHexes()
    {
        Menu();
        ClickAndWait(208, 540);
        Assert.Equal(new[] { "Harbour", "Hills", "Marsh", "Fort", "Strait", "Cape", "Delta" }, GameController.I.Areas.Select(a => a.name));
        // Hills has four neighbours; the sorted names compare independently of connection order.
        Assert.Equal(new[] { "Cape", "Fort", "Harbour", "Strait" }, Named("Hills").Connections.Select(a => a.name).OrderBy(n => n));
        Assert.Equal(new[] { "Fort", "Hills", "Marsh" }, Named("Harbour").Connections.Select(a => a.name).OrderBy(n => n));
        Assert.StartsWith("Saves/1942 ", GameController.SaveLocation);
    }

    [Fact]
    public void ContinueRestoresTheBoardPlayerAndTurnAndARightClickDeletesTheSave()
    {
        // In the board string, "0:3" means faction 0 with 3 dice for area 0, and "0-1" joins areas
        // 0 and 1; here the game is at turn 1 with player 1.
        Continue(Board("0:3 1:2 2:5", "0-1 1-2", turn: 1, player: 1));
        Assert.Equal(1, GameController.PlayerFaction);
        Assert.Equal(1, GameController.I.Turn);
        Assert.Equal(new[] { 3, 2, 5 }, GameController.I.Areas.Select(a => a.Dice));
        Assert.Equal(new[] { 0, 1, 2 }, GameController.I.Areas.Select(a => a.FactionIndex));

        Menu();
        // A right click (button 1) on the save deletes its file and removes it from the list.
        Run("mouse 640 540", "click 1");
        Assert.False(File.Exists("Saves/test.dw"));
        Assert.DoesNotContain("\"test\"", Run("show"));
    }

    [Fact]
    public void AttackRollsBothSidesAndMovesInWithAllDiceButOne()
    {
        Continue(Board("0:5 1:2", "0-1"));
        AreaScript attacker = Named("Area0"), defender = Named("Area1");
        Click(attacker);
        Assert.True(attacker.Selected);
        Assert.True(defender.Attackable);
        // A selected attacker shows its faction colour, and its outline turns black.
        Assert.Equal((attacker.Faction.Color, Color.black), (attacker.GetComponent<MeshRenderer>().material.color, attacker.GetComponentInChildren<LineRenderer>().material.color));
        Click(defender);
        Assert.True(FightManager.I.Fighting);
        Until(() => !FightManager.I.Fighting);
        Assert.Equal(1, attacker.Dice);
        // The attacker always keeps 1 die. If it wins, the defender changes to faction 0 with 5 -
        // 1 = 4 dice; if it loses, the defender keeps its 2.
        Assert.True(defender.FactionIndex == 0 ? defender.Dice == 4 : defender.Dice == 2);
    }

    [Fact]
    public void EndTurnHandsOutTheLargestGroupPlusSavedDiceAndSaves()
    {
        var game = Board("0:3 0:2 0:8 1:2", "0-1");
        game.Factions[0].SavedUp = 1;
        Continue(game);
        Run("mouse 1135 45", "click 0");
        Until(() => GameController.I.Turn != 0);
        var saved = Loader.Load("Saves/test.dw");
        Assert.Equal(1, saved.Turn);
        // Faction 0 starts with 3 + 2 + 8 = 13 dice. Its largest connected group is areas 0 and 1
        // (only "0-1" joins them), which adds 2, and the saved die adds 1: 16 in all.
        Assert.Equal(13 + 2 + 1, saved.Areas.Where(a => a.Faction == 0).Sum(a => a.Dice));
        // Saved dice are spent by the hand-out, so the stored count drops to 0.
        Assert.Equal(0, saved.Factions[0].SavedUp);
    }

    [Fact]
    public void ComputerFactionsAttackThenEndTheirTurn()
    {
        Continue(Board("1:8 0:1 0:1 0:1 1:8 2:1", "0-1 0-2 4-2 4-3 4-5 0-5", turn: 1));
        bool fought = false;
        // The |= latches whether any fight was seen, so polling ends only after faction 1 has
        // fought and its turn has passed.
        Until(() => (fought |= FightManager.I.Fighting) && GameController.I.Turn != 1);
    }

    [Fact]
    public void GameOverButtonDeletesTheSaveAndReturnsToTheMenu()
    {
        Continue(Board("0:2 0:3", "0-1"));
        Run("wait 60");
        // With only faction 0 left, the Game Over text must not be at zero scale, meaning it is
        // shown before its button is clicked.
        Assert.DoesNotContain("Game Over at (640, 360) rgba(1.00, 1.00, 1.00, 1.00) scale (0, 0, 0)", Run("show"));
        ClickAndWait(640, 360);
        Assert.False(File.Exists("Saves/test.dw"));
        Assert.Equal("MainMenu", Host.Scene);
    }

    [Fact]
    public void CameraPansZoomsAndDragsOverTheBoard()
    {
        Start(Loader.Load("Maps/1942.dw"));
        var camera = Camera.main;
        float x = camera.transform.position.x;
        Run("key D 10");
        Assert.True(camera.transform.position.x > x);
        Run("mouse 2 360", "wait 200");
        // Holding the mouse at the left edge pans until the camera x settles at 1.5.
        Assert.Equal(1.5f, camera.transform.position.x, 3);
        Run("mouse 640 360", "key Q 5");
        Assert.True(camera.orthographicSize > 8);
        Run("key E 20");
        Assert.True(camera.orthographicSize < 8);
        Assert.Contains("End Turn at (1135, 45)", Run("show"));
        Run("scroll -3", "wait 30");
        // Scrolling back returns the zoom to an orthographic size of 10.
        Assert.Equal(10, camera.orthographicSize);
        Run("press 1", "mouse 540 360", "release 1");
        // At size 10 the view is 20 units high across 720 pixels. Dragging 100 pixels left with
        // the right button moves the camera 100 * 20 / 720 ≈ 2.78 units to the right of 1.5.
        Assert.Equal(1.5f + 100 * 20 / 720f, camera.transform.position.x, 2);
    }

    [Fact]
    public void BoardShowsTurnIndicatorsFactionTextsStructuresNamesFightSumsAndSounds()
    {
        Start(Board("0:3 1:5", "0-1"));
        Run("wait 30");
        var screen = Run("show");
        Assert.Contains("\"A (1)\"", screen);
        Assert.Contains("\"C (DEFEATED)\"", screen);
        Assert.Contains("\"Area0\"", screen);
        Assert.Contains("3(Clone)", screen);
        Assert.Contains("5(Clone)", screen);
        Assert.Matches("1\\(Clone\\) at .* scale \\(1.5, 1.5, 1.5\\)", screen);

        Click(Named("Area0"));
        Click(Named("Area1"));
        screen = Run("wait 40", "show");
        // Takes the quoted number from the small fight-sum text, then requires exactly eight
        // outline entries that carry that number.
        var sum = Regex.Match(screen, "Text at .* scale \\(0.2, 0.2, 0.2\\) (\"\\d+\")").Groups[1].Value;
        Assert.Equal(8, Regex.Matches(screen, "outline at .* " + sum).Count);
        Assert.Contains("sound pop_drip", screen);
        Assert.Contains("sound click_04", screen);
    }

    [Fact]
    public void EditorOpensAMapStartsNewOnesAndARightClickDeletesAMap()
    {
        Menu();
        ClickAndWait(1072, 540);
        Assert.Equal("Editor", Host.Scene);
        Assert.Equal(7, EditorController.I.Areas.Count);

        Menu();
        ClickAndWait(1072, 648);
        Assert.Equal("Unnamed", EditorController.MapName);
        Assert.Empty(EditorController.I.Areas);

        Menu();
        Run("mouse 1072 540", "click 1");
        Assert.False(File.Exists("Maps/1942.dw"));

        // An empty file named Unnamed.dw already exists, so the next new map is named Unnamed2.
        File.WriteAllText("Maps/Unnamed.dw", string.Empty);
        Menu();
        ClickAndWait(1072, 648);
        Assert.Equal("Unnamed2", EditorController.MapName);
    }

    [Fact]
    public void EditorDrawsAnAreaWithTheFieldsAndAMiddleClickDeletesIt()
    {
        Editor("Unnamed");
        Field(1, "\\b2");
        Field(2, "\\b12");
        Field(3, "North");
        Run("mouse 350 633", "click 0");
        Draw(Hex(0, 0), Hex(1, 0));
        var area = EditorController.I.Areas.Single().HexArea;
        // The drawn hexes are stored in drawing order.
        Assert.Equal(new[] { (0, 0), (1, 0) }, area.HexPositions.Select(h => (h.X, h.Y)));
        Assert.Equal((8, 2, "North", true), (area.Dice, area.Faction, area.Name, area.NoMesh));

        MouseOn(Hex(0, 0).WorldPosition);
        // A middle click (button 2) over the area's first hex removes the area.
        Run("click 2", "wait 1");
        Assert.Empty(EditorController.I.Areas);
    }

    [Fact]
    public void EditorSetsFactionsAndBridgesAndSavesAMapThatLoadsBack()
    {
        Editor("Unnamed");
        Draw(Hex(0, 0));
        Draw(Hex(3, 0));
        Run("mouse 1110 708", "click 0", "click 0", "click 0");
        // Eleven backspaces clear "New Faction" (11 characters) before "Navy" is typed.
        Run("mouse 440 683", "click 0", "type " + string.Concat(Enumerable.Repeat("\\b", 11)) + "Navy");
        Run("mouse 690 683", "click 0", "type \\b7");
        Run("mouse 980 683", "click 0");
        Run("mouse 883 708", "click 0", "mouse 1140 683", "click 0");
        Run("mouse 850 708", "click 0", "mouse 1180 658", "click 0");
        Field(5, "\\b1");
        Field(6, "\\b0");
        Run("mouse 190 533", "click 0");
        Field(6, "\\b1");
        Run("mouse 190 533", "click 0");
        Assert.Contains("GUI Button [250,100 120x25] Bridge: 0-1", Run("show"));
        Run("mouse 310 608", "click 0");
        Assert.Equal((1, 0), (EditorController.I.Bridges.Single().From, EditorController.I.Bridges.Single().To));
        // Seven backspaces clear "Unnamed" so the map is saved as Isles.
        Field(0, "\\b\\b\\b\\b\\b\\b\\bIsles");
        Run("mouse 190 483", "click 0");

        var map = Loader.Load("Maps/Isles.dw");
        Assert.Equal("Isles", map.MapName);
        // The saved factions keep their edited name, saved dice and colour red channel.
        Assert.Equal(new[] { ("Navy", 7, 0.5f), ("New Faction", 0, 1f) }, map.Factions.Select(f => (f.Name, f.SavedUp, f.Color.r)));
        Assert.Equal(2, map.Areas.Length);
        Assert.Equal((1, 0), (map.Bridges.Single().From, map.Bridges.Single().To));
        Assert.Equal(1, map.Turn);
    }
}
