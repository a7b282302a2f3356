/// <summary>
/// Immutable description of one area: its hex cells, a name, a dice count, an int Faction and a
/// NoMesh flag, all written by GameInfo.SaveGame.
/// </summary>
public class HexArea {
    public readonly HexPosition[] HexPositions;
    public readonly string Name;
    public readonly int Dice;
    public readonly int Faction;
    public readonly bool NoMesh;

    public HexArea(HexPosition[] argHexPositions, string argName, int argDice, int argFaction, bool argNoMesh) {
        HexPositions = argHexPositions;
        Name = argName;
        Dice = argDice;
        Faction = argFaction;
        NoMesh = argNoMesh;
    }
}
