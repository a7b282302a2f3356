/*
 * Checks the game rules the scenes depend on: loading and saving map files, hex geometry,
 * largest-group resources, the dice hand-out, fight results, selection, the computer player and
 * the editor's bridge checks. Each test builds a board from a string or the bundled map, starts a
 * scene through Play's helpers, then runs frames or input commands and asserts on GameController,
 * FightManager or EditorController. Reflection reads FightManager's private sums so that each
 * fight's outcome can be compared with them.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void SavedGameLoadsBackAsTheSameFile()
    {
        // Loading and then saving the bundled map must reproduce the file text exactly; a missing
        // file loads as null.
        Loader.Load("Maps/1942.dw").SaveGame("Saves/copy.dw");
        Assert.Equal(File.ReadAllText("Maps/1942.dw"), File.ReadAllText("Saves/copy.dw"));
        Assert.Null(Loader.Load("Maps/missing.dw"));
    }

    [Fact]
    public void ShortAndMalformedLinesFallBackToDefaults()
    {
        // The later name line wins. A faction line with too few fields becomes an empty default,
        // and an unparsable field reads as zero. Only the area with enough fields is kept, and its
        // bad hex becomes (0, 0). A lone bridge number gives 0-0.
        File.WriteAllLines("Maps/odd.dw", new[]
        {
            "name=First", "faction=Short", "faction=Odd+1,x+4", "area=Cut+1+2", "area=Bad+1+2+3,4&oops+0",
            "bridge=7", "no equals sign", "unknown=1", "name=Last",
        });
        var map = Loader.Load("Maps/odd.dw");
        Assert.Equal("Last", map.MapName);
        Assert.Equal(new[] { ("", 0f, 0), ("Odd", 0f, 4) }, map.Factions.Select(f => (f.Name, f.Color.r, f.SavedUp)));
        var area = map.Areas.Single();
        Assert.Equal(("Bad", 1, 2, false), (area.Name, area.Faction, area.Dice, area.NoMesh));
        Assert.Equal(new[] { (3, 4), (0, 0) }, area.HexPositions.Select(h => (h.X, h.Y)));
        Assert.Equal((0, 0), (map.Bridges.Single().From, map.Bridges.Single().To));
    }

    [Fact]
    public void HexNeighboursFollowRowParityAndWorldPositionsMapBack()
    {
        // The row's parity picks the diagonal side: even row 2 takes x-1 on the rows above and
        // below, odd row 1 takes x+1.
        Assert.Equal(new[] { (1, 2), (3, 2), (2, 1), (2, 3), (1, 1), (1, 3) }, Hex(2, 2).Neighbours.Select(h => (h.X, h.Y)));
        Assert.Equal(new[] { (1, 1), (3, 1), (2, 0), (2, 2), (3, 0), (3, 2) }, Hex(2, 1).Neighbours.Select(h => (h.X, h.Y)));
        foreach (var hex in new[] { Hex(0, 0), Hex(4, 3), Hex(-3, -1), Hex(2, -2) })
        {
            // A point 0.4 right and 0.3 down from the centre must still fall in the same hex, for
            // negative coordinates too.
            var back = HexPosition.FromWorldPosition(hex.WorldPosition + new Vector3(0.4f, -0.3f));
            Assert.True(back == hex);
        }
        // mod2 never returns a negative value: -3 gives 1.
        Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { -3, -4, 5, 0 }.Select(HexPosition.mod2));
    }

    [Fact]
    public void LargestGroupCountsBridgesAndTouchingHexes()
    {
        // Areas three hexes apart never touch, so only bridges join them. Area 3 (B) splits A's
        // chain: A's largest group is areas 0–2, which is 3. B has 1, and C has no area, so 0.
        Start(Board("0:1 0:1 0:1 1:1 0:1 0:1", "0-1 1-2 2-3 3-4 4-5"));
        Assert.Equal(new[] { 3, 1, 0 }, new[] { 0, 1, 2 }.Select(GameController.I.Resources));
        Start(Loader.Load("Maps/1942.dw"));
        Assert.Equal(new[] { 2, 3, 1 }, new[] { 0, 1, 2 }.Select(GameController.I.Resources));
    }

    [Fact]
    public void HandOutStopsAtEightDiceSavesTheRestAndSkipsFactionsWithNoArea()
    {
        // A gets 2 for its joined areas plus 5 saved, which is 7. Area 1 takes one die to reach 8,
        // area 0 is already full, and 6 stay saved. B owns nothing, so the turn passes from 0
        // straight to 2.
        var game = Board("0:8 0:7 2:1", "0-1");
        game.Factions[0].SavedUp = 5;
        Start(game);
        GameController.I.EndTurn();
        Until(() => GameController.I.Turn != 0);
        Assert.Equal(2, GameController.I.Turn);
        Assert.Equal(new[] { 8, 8 }, GameController.I.Areas.Take(2).Select(a => a.Dice));
        Assert.Equal(2 + 5 - 1, GameController.I.Factions[0].SavedUp);
    }

    /// <summary>
    /// Throws if FightManager has no such private instance field.
    /// </summary>
    static int Sum(string name) => (int)typeof(FightManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FightManager.I);

    [Fact]
    public void TheHigherSumWinsAndATieGoesToTheDefender()
    {
        Start(Board("1:2 2:1", "0-1"));
        AreaScript attacker = Named("Area0"), defender = Named("Area1");
        bool tie = false, win = false;
        // Attacker and defender are reset before every fight, since a fight changes them. A sum of
        // 2–12 against 1–6 makes both a tie and an attacker win likely within 300 fights.
        for (int i = 0; i < 300 && !(tie && win); i++)
        {
            (attacker.Dice, attacker.FactionIndex, defender.Dice, defender.FactionIndex) = (2, 1, 1, 2);
            FightManager.I.StartFight(attacker, defender);
            Until(() => !FightManager.I.Fighting);
            int attackerSum = Sum("AttackerSum"), defenderSum = Sum("DefenderSum");
            bool attackerWon = defender.FactionIndex == 1;
            Assert.Equal(attackerSum > defenderSum, attackerWon);
            Assert.Equal((1, 1), (attacker.Dice, defender.Dice));
            tie |= attackerSum == defenderSum;
            win |= attackerWon;
        }
        Assert.True(tie && win);
    }

    [Fact]
    public void OnlyOwnAreasWithTwoDiceSelectAndOnlyMarkedNeighboursAreAttacked()
    {
        // Area0 has one die and Area2 belongs to B, so neither click selects. Area3 has no bridge
        // to Area1.
        Continue(Board("0:1 0:3 1:2 1:2", "0-2 1-2"));
        Click(Named("Area0"));
        Click(Named("Area2"));
        Assert.Null(GameController.I.Selected);
        Click(Named("Area1"));
        Assert.True(Named("Area1").Selected);
        Assert.False(Named("Area3").Attackable);
        Click(Named("Area3"));
        Assert.False(FightManager.I.Fighting);
    }

    /// <summary>The Game scene's GameController and FightManager with a computer player that never skips a target.</summary>
    static void SureComputer(GameInfo game)
    {
        Host.Register("Sure", () =>
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            new GameObject("GameController", typeof(GameController));
            new GameObject("FightManager", typeof(FightManager));
            new GameObject("AIController", typeof(AIController)).GetComponent<AIController>().FailChance = 0;
        });
        Start(game, "Sure");
    }

    [Fact]
    public void ComputerAttacksFromItsStrongestAreaTheStrongestWeakerTarget()
    {
        // Area0 (5 dice) attacks Area1 (4), its strongest neighbour with fewer dice. Area4 has
        // fewer dice than Area0, so it does not attack. With 8 dice, an equal neighbour is
        // attacked. At 3 dice, neighbours with 3 and 5 are skipped, and the turn goes on to
        // resources.
        SureComputer(Board("1:5 0:4 0:6 0:2 1:3 0:2", "0-1 0-2 0-3 4-5", turn: 1));
        Assert.Equal(new[] { "Area0", "Area1" }, GameController.I.Areas.Where(a => a.Fighting).Select(a => a.name));

        SureComputer(Board("1:8 0:8 0:3", "0-1 0-2", turn: 1));
        Assert.Equal(new[] { "Area0", "Area1" }, GameController.I.Areas.Where(a => a.Fighting).Select(a => a.name));

        SureComputer(Board("1:3 0:3 0:5", "0-1 0-2", turn: 1));
        Assert.False(FightManager.I.Fighting);
        Assert.True(FightManager.I.AssigningResources);
    }

    [Fact]
    public void GameOverButtonStaysHiddenWhileTheGameGoesOnAndShowsWhenThePlayerHasNoArea()
    {
        // The hidden button is drawn at scale zero. The second board gives player faction 0 no
        // area.
        const string hidden = "Game Over at (640, 360) rgba(1.00, 1.00, 1.00, 1.00) scale (0, 0, 0)";
        Start(Board("0:2 1:2", "0-1"));
        Assert.Contains(hidden, Run("wait 30", "show"));
        Start(Board("1:2 2:2", "0-1"));
        Assert.DoesNotContain(hidden, Run("wait 30", "show"));
    }

    [Fact]
    public void EditorKeepsDiceToOneAndRefusesBridgesBetweenTheSameOrUnknownAreas()
    {
        Editor("Unnamed");
        Draw(Hex(0, 0));
        Draw(Hex(3, 0));
        Assert.All(EditorController.I.Areas, tile => Assert.Equal(1, tile.HexArea.Dice));
        // Same area, an area not drawn and a negative index: none may become a bridge. Each field
        // is cleared with two backspaces first.
        foreach (var (from, to) in new[] { ("1", "1"), ("1", "2"), ("-1", "0") })
        {
            Field(5, "\\b\\b" + from);
            Field(6, "\\b\\b" + to);
            Run("mouse 190 533", "click 0");
        }
        Assert.Empty(EditorController.I.Bridges);
    }
}
