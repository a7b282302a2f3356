/*
 * Immutable snapshot of a game: map name, factions, areas, bridges, turn and player faction.
 * SaveGame writes it as line-based key=value text, one line per faction, area and bridge, with
 * fields joined by '+'.
 */
using System;
using System.IO;
using System.Linq;

public class GameInfo {
    public readonly Faction[] Factions;
    public readonly HexArea[] Areas;
    public readonly Bridge[] Bridges;
    public readonly int Turn;
    public readonly string MapName;
    public readonly int PlayerFaction;

    public GameInfo(string argMapName, Faction[] argFactions, HexArea[] argAreas, int argTurn, Bridge[] argBridges, int argPlayerFaction) {
        MapName = argMapName;
        Factions = argFactions;
        Areas = argAreas;
        Turn = argTurn;
        Bridges = argBridges;
        PlayerFaction = argPlayerFaction;
    }

    public void SaveGame(String path) {
        // Normalises backslashes and drops the last path segment to get the folder. For example,
        // "saves\a\game.txt" becomes "saves/a".
        var dirName = string.Join("/", path.Replace('\\', '/').Split('/').Reverse().Skip(1).Reverse().ToArray());
        if (!Directory.Exists(dirName)) {
            Directory.CreateDirectory(dirName);
        }
        StreamWriter file = new StreamWriter(path);
        file.WriteLine("name=" + MapName);
        foreach (var faction in Factions) {
            // Only r, g and b are written; the colour's alpha is not saved.
            file.WriteLine("faction=" + faction.Name + "+" + faction.Color.r + "," + faction.Color.g + "," + faction.Color.b + "+" + faction.SavedUp);
        }
        foreach (var area in Areas) {
            // Area line layout: name+faction+dice+hexes+noMesh. The hexes are written as "x,y"
            // pairs joined by '&'.
            var areaString = "area=" + area.Name + "+" + area.Faction + "+" + area.Dice + "+";
            foreach (var hexPosition in area.HexPositions) {
                areaString += hexPosition.X + "," + hexPosition.Y + "&";
            }
            // With no hexes there is no trailing '&' to remove, and the hex field stays empty.
            areaString = areaString.TrimEnd(new[]{'&'});//Removes last &
            // NoMesh is stored as 1 or 0.
            areaString += "+" + (area.NoMesh ? 1 : 0);
            file.WriteLine(areaString);
        }
        foreach (var bridge in Bridges) {
            file.WriteLine("bridge=" + bridge.From + "+" + bridge.To);
        }
        file.WriteLine("turn=" + Turn);
        file.WriteLine("player=" + PlayerFaction);
        file.Close();
    }
}
