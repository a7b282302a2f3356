using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class Loader {
    /// <summary>
    /// Reads one "key=value" entry per line. Returns null when the file is missing. Lines without
    /// '=' and unknown keys are skipped. Only the text between the first and second '=' is used.
    /// Later name, turn and player lines overwrite earlier ones.
    /// </summary>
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

            string[] data = line.Split('=');
            if(data.Length < 2){
                continue;
            }

            switch(data[0]){
                case "name":
                    name = data[1];
                    break;
                case "faction":
                    string[] faction = data[1].Split('+');
                    string fname = string.Empty;
                    float r = 0, g = 0, b = 0;
                    int fMask = 0;
                    // Value is "name+r,g,b+mask". With fewer than three parts, the faction is
                    // still added, with an empty name, black colour and mask 0. Unparsable numbers
                    // also become 0.
                    if(faction.Length >= 3){
                        fname = faction[0];
                        string[] colorData = faction[1].Split(',');
                        if(colorData.Length >= 3){
                            float.TryParse(colorData[0], out r);
                            float.TryParse(colorData[1], out g);
                            float.TryParse(colorData[2], out b);
                        }

                        int.TryParse(faction[2], out fMask);
                    }

                    Color color = new Color(r, g, b);
                    Faction fact = new Faction(fname, color, fMask);

                    factions.Add(fact);
                    break;
                case "area":
                    // Value is "name+structure+player+hexes[+seat]". With fewer than four parts,
                    // the line is dropped. Hexes are "x,y" pairs joined by '&'. Malformed pairs
                    // become (0,0).
                    string[] areaData = data[1].Split('+');
                    if(areaData.Length < 4){
                        continue;
                    }

                    string areaName = areaData[0];

                    string[] posStrings = areaData[3].Split('&');
                    HexPosition[] areaHexes = new HexPosition[posStrings.Length];
                    for(int ptn = 0; ptn < posStrings.Length; ptn++){
                        int ptnx = 0, ptny = 0;
                        string[] ptnXY = posStrings[ptn].Split(',');
                        if(ptnXY.Length > 1){
                            int.TryParse(ptnXY[0], out ptnx);
                            int.TryParse(ptnXY[1], out ptny);
                        }

                        areaHexes[ptn] = new HexPosition(ptnx, ptny);
                    }

                    int structureType = 0;
                    int plidx = 0;
                    int.TryParse(areaData[2], out plidx);
                    int seatValue = 0;
                    int.TryParse(areaData[1], out structureType);
                    // The optional fifth part sets the seat flag when nonzero.
                    if(areaData.Length > 4)
                        int.TryParse(areaData[4], out seatValue);
                    HexArea area = new HexArea(areaHexes, areaName, plidx, structureType, seatValue!=0);

                    areas.Add(area);
                    break;
                case "turn":
                    int.TryParse(data[1], out turn);
                    break;
                case "player":
                    int.TryParse(data[1], out player);
                    break;
                case "bridge":
                    // Value is "a+b". Missing or bad parts become 0, and the bridge is still
                    // added.
                    string[] bridgeStrings = data[1].Split('+');
                    int aidx = 0, bidx = 0;
                    if(bridgeStrings.Length >= 2){
                        int.TryParse(bridgeStrings[0], out aidx);
                        int.TryParse(bridgeStrings[1], out bidx);
                    }

                    Bridge bridge = new Bridge(aidx, bidx);
                    bridges.Add(bridge);
                    break;
                default:
                    break;
            }
        }
        reader.Close();

        return new GameInfo(name, factions.ToArray(), areas.ToArray(), turn, bridges.ToArray(), player);
    }
}
