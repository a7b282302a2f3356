/*
 * Plain data for one faction: a name, a display colour and a SavedUp integer.
 */
using UnityEngine;

public class Faction {
    public string Name;
    public Color Color;
    public int SavedUp;

    public Faction(string argName, Color argColor, int savedUp) {
        Name = argName;
        Color = argColor;
        SavedUp = savedUp;
    }
}
