/*
 * Reads a saved game from a text file of key=value lines into a GameInfo, and returns null when
 * the file does not exist. The key of each line chooses how its value is parsed, and values split
 * further on '+', ',' and '&'. Parsing is lenient: unreadable numbers fall back to 0, unknown keys
 * are ignored, and fields missing from the file keep their defaults (name "Unnamed", turn and
 * player 0).
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class Loader {
    public static GameInfo Load(string path){
        if(!File.Exists(path)){
            return null;
        }

        StreamReader reader = new StreamReader(path);
        List<Faction> factions = new List<Faction>();
        int turn = 0;
        int player = 0;
        List<HexArea> areas = new List<HexArea>();
        List<Bridge> bridges = new List<Bridge>();
        string name = "Unnamed";
        while(!reader.EndOfStream){
            string line = reader.ReadLine();

            // Only the text between the first and second '=' is used as the value. Lines without
            // any '=' are skipped, and a later name, turn or player line overrides an earlier one.
            string[] data = line.Split('=');
            if(data.Length < 2){
                continue;
            }

            // Factions, areas and bridges are collected in file order, so their positions in the
            // resulting arrays follow the order of their lines.
            switch(data[0]){
                case "name":
                    name = data[1];
                    break;
                case "faction":
                    string[] factionData = data[1].Split('+');
                    string fname = string.Empty;
                    float r = 0, g = 0, b = 0;
                    int savedUp = 0;
                    // Value is "name+r,g,b+savedUp". With fewer than three parts, the faction
                    // is still added, with an empty name, black colour and savedUp 0. Unparsable
                    // numbers also become 0.
                    if(factionData.Length >= 3){
                        fname = factionData[0];
                        string[] colorData = factionData[1].Split(',');
                        if(colorData.Length >= 3){
                            float.TryParse(colorData[0], out r);
                            float.TryParse(colorData[1], out g);
                            float.TryParse(colorData[2], out b);
                        }

                        int.TryParse(factionData[2], out savedUp);
                    }

                    // Colour components go straight into Color, with alpha 1.
                    Color color = new Color(r, g, b);
                    factions.Add(new Faction(fname, color, savedUp));
                    break;
                case "area":
                    // Value is "name+faction+dice+hexes[+noMesh]". With fewer than four parts,
                    // the line is dropped. Hexes are "x,y" pairs joined by '&'. Malformed pairs
                    // become (0,0).
                    string[] areaData = data[1].Split('+');
                    if(areaData.Length < 4){
                        // This continue moves on to the next line of the while loop, not out of
                        // the switch.
                        continue;
                    }

                    string areaName = areaData[0];

                    // For example, "North+1+3+0,0&1,-1" yields hexes (0,0) and (1,-1), faction 1
                    // and dice 3, while a pair with a single number, like "4", becomes (0,0).
                    string[] posStrings = areaData[3].Split('&');
                    HexPosition[] areaHexes = new HexPosition[posStrings.Length];
                    for(int i = 0; i < posStrings.Length; i++){
                        int x = 0, y = 0;
                        string[] xy = posStrings[i].Split(',');
                        if(xy.Length > 1){
                            int.TryParse(xy[0], out x);
                            int.TryParse(xy[1], out y);
                        }

                        areaHexes[i] = new HexPosition(x, y);
                    }

                    int factionIndex = 0;
                    int dice = 0;
                    int.TryParse(areaData[2], out dice);
                    int noMesh = 0;
                    // The faction part is parsed as an integer and passed to HexArea as it is.
                    int.TryParse(areaData[1], out factionIndex);
                    // The optional fifth part sets NoMesh when nonzero.
                    if(areaData.Length > 4)
                        int.TryParse(areaData[4], out noMesh);
                    areas.Add(new HexArea(areaHexes, areaName, dice, factionIndex, noMesh != 0));
                    break;
                case "turn":
                    int.TryParse(data[1], out turn);
                    break;
                case "player":
                    int.TryParse(data[1], out player);
                    break;
                case "bridge":
                    // Value is "from+to". Missing or bad parts become 0, and the bridge is still
                    // added.
                    string[] bridgeStrings = data[1].Split('+');
                    int from = 0, to = 0;
                    if(bridgeStrings.Length >= 2){
                        int.TryParse(bridgeStrings[0], out from);
                        int.TryParse(bridgeStrings[1], out to);
                    }

                    bridges.Add(new Bridge(from, to));
                    break;
                default:
                    break;
            }
        }
        reader.Close();

        // The lists are copied to arrays for GameInfo, so a file with only unknown keys gives a
        // GameInfo with no factions, areas or bridges.
        return new GameInfo(name, factions.ToArray(), areas.ToArray(), turn, bridges.ToArray(), player);
    }
}
