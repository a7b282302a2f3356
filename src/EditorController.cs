/*
 * Runs the map editor. On Start it makes itself the single instance, creates a cursor indicator,
 * and loads the map named MapName from the Maps folder into editable factions, tiles and bridges.
 * Holding the right mouse button paints free hex cells into a temporary shape. Releasing it turns
 * those cells into a new tile, using the dice, faction, name and sea settings from the GUI. OnGUI
 * draws the fields for these settings along with faction, starting-turn and bridge editing. The
 * Save Map button writes everything back to the same path.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class EditorController : MonoBehaviour
{
    public static EditorController I;

    /// <summary>
    /// Static, so all instances share it. It names both the file loaded in Start and the file
    /// written by Save.
    /// </summary>
    public static string MapName = "1942";

    public List<Faction> Factions = new List<Faction>();
    public List<EditorTile> Areas = new List<EditorTile>();
    public List<Bridge> Bridges = new List<Bridge>();

    /// <summary>
    /// Settings applied to the next painted tile. Dice is clamped to 1..8 only when a tile is
    /// created.
    /// </summary>
    private int    FactionID;
    private int    Dice;
    private string AreaName = string.Empty;
    private int    selectedFactionIndex;

    public SelectionIndicator selectionIndicator;

    /// <summary>
    /// True while the right mouse button is held. The painted cells and their preview meshes stay
    /// in the two lists below until the button is released.
    /// </summary>
    public bool Drawing;
    public List<HexPosition> DrawingHexPositions = new List<HexPosition>();
    public List<GameObject>  TemporaryMeshes = new List<GameObject>();

    /// <summary>
    /// Tile indexes typed into the bridge fields.
    /// </summary>
    private int currentBridgeFrom;
    private int currentBridgeTo;

    private bool seaTile;

    /// <summary>
    /// Index of the faction that moves first; it is saved with the map.
    /// </summary>
    private int turn;

    private void Start()
    {
        if (I == null)
        {
            I = this;

            selectionIndicator = MeshGenerator.SelectionIndicator(new HexPosition[] { new HexPosition(0, 0) });

            // A null result keeps the empty lists and a turn of 0.
            GameInfo gameInfo = Loader.Load("Maps/" + MapName + ".dw");

            if (gameInfo != null)
            {
                Factions = gameInfo.Factions.ToList();

                foreach (HexArea area in gameInfo.Areas)
                {
                    Areas.Add(MeshGenerator.GenerateEditorTile(area));
                }

                Bridges = gameInfo.Bridges.ToList();

                turn = gameInfo.Turn;
            }
        }
        else if (I != this )
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            Drawing = true;
        }

        if (Drawing)
        {
            HexPosition current = selectionIndicator.CurrentHexPosition;

            // A cell is added only once per stroke and never over a cell already used by an
            // existing tile. Example: dragging back over a cell painted earlier adds nothing.
            if (DrawingHexPositions.All(hex => hex != current) && Areas.All(area => area.HexArea.HexPositions.All(hex2 => hex2 != current)))
            {
                SoundPlayer.Dice();

                DrawingHexPositions.Add(current);

                // Each painted cell gets its own preview mesh, destroyed on release.
                TemporaryMeshes.Add(MeshGenerator.GenerateArea(new HexPosition[] { current }));
            }
        }

        if (Input.GetMouseButtonUp(1))
        {
            Drawing = false;

            // Previews are removed even when the stroke produced no tile.
            foreach (GameObject go in TemporaryMeshes)
            {
                Destroy(go);
            }

            if (DrawingHexPositions.Count > 0)
            {

                // Example: Dice 12 becomes 8, and 0 or a negative value becomes 1. The clamped
                // value also shows in the Dice field afterwards.
                if (Dice > 8)
                {
                    Dice = 8;
                }

                if (Dice < 1)
                {
                    Dice = 1;
                }

                HexArea area = new HexArea(DrawingHexPositions.ToArray(), AreaName, Dice, FactionID, seaTile);

                Areas.Add(MeshGenerator.GenerateEditorTile(area));

                SoundPlayer.Click();
            }

            TemporaryMeshes.Clear();
            DrawingHexPositions.Clear();
        }
    }

    private void Save()
    {
        // Tiles are saved by their HexArea data in list order, the same order that their on-screen
        // indexes and the bridge indexes refer to.
        GameInfo map = new GameInfo(MapName, Factions.ToArray(), Areas.Select(area=>area.HexArea).ToArray(), turn, Bridges.ToArray(), 0);

        map.SaveGame("Maps/" + MapName + ".dw");
    }

    private void OnGUI()
    {
        float textFieldWidth = 120f;
        float labelWidth     = 130f;
        float lineHeight     = 25f;
        float toolbarWidth   = 800f;
        float buttonWidth    = 120f;
        float factionRowY    = 25f;
        float sliderWidth    = 200f;
        float toggleWidth    = 200f;

        GUI.Label(   new Rect(0, lineHeight * 0f, labelWidth, lineHeight), "Map Name: ");
        MapName = GUI.TextField(new Rect(labelWidth, lineHeight * 0f, textFieldWidth, lineHeight), MapName);

        // Names are cut to 20 characters every frame.
        if (MapName.Length > 20)
        {
            MapName = MapName.Substring(0, 20);
        }

        GUI.Label(   new Rect(0, lineHeight * 1f, labelWidth, lineHeight), "New Area Faction ID: ");
        string factionIDString = GUI.TextField(new Rect(labelWidth, lineHeight * 1f, textFieldWidth, lineHeight), FactionID.ToString());

        // TryParse sets FactionID to 0 when the text is not a number, so clearing the field resets
        // it to 0.
        int.TryParse(factionIDString, out FactionID);

        GUI.Label(   new Rect(0, lineHeight * 2f, labelWidth, lineHeight), "New Area Dice Count: ");
        string diceString = GUI.TextField(new Rect(labelWidth, lineHeight * 2f, textFieldWidth, lineHeight), Dice.ToString());

        int.TryParse(diceString, out Dice);

        GUI.Label(   new Rect(0, lineHeight * 3f, labelWidth, lineHeight), "New Area Name: ");
        AreaName = GUI.TextField(new Rect(labelWidth, lineHeight * 3f, textFieldWidth, lineHeight), AreaName);

        if (AreaName.Length > 20)
        {
            AreaName = AreaName.Substring(0, 20);
        }

        seaTile = GUI.Toggle(new Rect(labelWidth + textFieldWidth, lineHeight * 3f, toggleWidth, lineHeight), seaTile, "New Area Is Sea Tile");

        if (Factions.Count > 0)
        {
            string[] factionLabels = new string[Factions.Count];

            for (int i = 0; i < Factions.Count; ++i)
            {
                Faction faction = Factions[i];

                // Each toolbar label shows the faction's name, bank and colour channels rounded to
                // two decimals. Example: r 0.456 becomes 46 after rounding, then 0.46.
                factionLabels[i] = faction.Name + " (" + faction.SavedUp + ") [" + Mathf.Round(faction.Color.r * 100f) * 0.01f + "," + Mathf.Round(faction.Color.g * 100f) * 0.01f + "," + Mathf.Round(faction.Color.b * 100f) * 0.01f + "]";
            }

            selectedFactionIndex = GUI.Toolbar(new Rect(labelWidth + textFieldWidth, 0f, toolbarWidth, lineHeight), selectedFactionIndex, factionLabels);
        }

        if (GUI.Button(new Rect(textFieldWidth + labelWidth + toolbarWidth, 0f, buttonWidth, lineHeight), "Add New Faction"))
        {
            SoundPlayer.Click();

            Factions.Add(new Faction("New Faction", Color.white, 0));
        }

        if (Factions.Count > 0)
        {
            // selectedFactionIndex is reset to 0 when a faction is removed.
            int index = selectedFactionIndex;

            GUI.Label(new Rect(labelWidth + textFieldWidth, factionRowY, labelWidth, lineHeight), "Faction Name: ");
            Factions[index].Name = GUI.TextField(new Rect((labelWidth * 2f) + textFieldWidth, factionRowY, textFieldWidth, lineHeight), Factions[index].Name);
            
            if (Factions[index].Name.Length > 20)
            {
                Factions[index].Name = Factions[index].Name.Substring(0, 20);
            }

            GUI.Label(new Rect((labelWidth * 2f) + textFieldWidth*2, factionRowY, labelWidth, lineHeight), "Faction Bank: ");
            string bankString = GUI.TextField(new Rect((labelWidth * 3f) + textFieldWidth*2, factionRowY, textFieldWidth, lineHeight), Factions[index].SavedUp.ToString());

            // An invalid entry gives 0; the bank is then clamped to 0..9999.
            int.TryParse(bankString, out Factions[index].SavedUp);

            if (Factions[index].SavedUp < 0)
            {
                Factions[index].SavedUp = 0;
            }

            if (Factions[index].SavedUp > 9999)
            {
                Factions[index].SavedUp = 9999;
            }

            GUI.Label(new Rect((labelWidth * 3f) + textFieldWidth * 3, factionRowY, labelWidth, lineHeight), "Faction R: ");
            // Each slider edits one channel of the selected faction's colour within 0..1.
            Factions[index].Color.r = GUI.HorizontalSlider(new Rect((labelWidth*4f) + textFieldWidth*3, factionRowY, sliderWidth, lineHeight), Factions[index].Color.r, 0f, 1f);
            GUI.Label(new Rect((labelWidth * 3f) + textFieldWidth * 3, factionRowY + lineHeight, labelWidth, lineHeight), "Faction G: ");
            Factions[index].Color.g = GUI.HorizontalSlider(new Rect((labelWidth*4f) + textFieldWidth*3, factionRowY + lineHeight, sliderWidth, lineHeight), Factions[index].Color.g, 0f, 1f);
            GUI.Label(new Rect((labelWidth * 3f) + textFieldWidth * 3, factionRowY + lineHeight + lineHeight, labelWidth, lineHeight), "Faction B: ");
            Factions[index].Color.b = GUI.HorizontalSlider(new Rect((labelWidth*4f) + textFieldWidth*3, factionRowY + lineHeight + lineHeight, sliderWidth, lineHeight), Factions[index].Color.b, 0f, 1f);

            if (GUI.Button(new Rect((labelWidth*4f) + textFieldWidth*3 + sliderWidth, factionRowY, buttonWidth, lineHeight), "Remove Faction"))
            {
                SoundPlayer.Capture();

                Factions.RemoveAt(index);

                selectedFactionIndex = 0;

                // The starting turn goes back to the first faction, because the indexes after the
                // removed faction shift down.
                turn = 0;
            }

            // The toggle shows as on only for the starting faction. Clicking another faction's
            // toggle moves the start to that faction, with a sound only when the start actually
            // changes.
            if (GUI.Toggle(new Rect((labelWidth * 4f) + textFieldWidth * 3 + sliderWidth, factionRowY + lineHeight, toggleWidth, lineHeight), turn == index, "Starts The Game"))
            {
                if (turn != index)
                {
                    SoundPlayer.Hover();
                }

                turn = index;
            }
        }

        GUI.Label(new Rect(0, lineHeight * 5f, labelWidth, lineHeight), "Bridge from ID: ");

        string fromID = GUI.TextField(new Rect(labelWidth, lineHeight * 5f, textFieldWidth, lineHeight), currentBridgeFrom.ToString());

        int.TryParse(fromID, out currentBridgeFrom);

        GUI.Label(new Rect(0, lineHeight * 6f, labelWidth, lineHeight), "Bridge to ID: ");
        string toID = GUI.TextField(new Rect(labelWidth, lineHeight * 6f, textFieldWidth, lineHeight), currentBridgeTo.ToString());

        int.TryParse(toID, out currentBridgeTo);

        if(GUI.Button(new Rect(labelWidth, lineHeight * 7f, buttonWidth, lineHeight), "Make Bridge"))
        {
            // A bridge needs two different indexes, both inside the current tile list. Example:
            // with 5 tiles, 0 to 4 is accepted, while 2 to 2 or 3 to 5 is ignored.
            if (currentBridgeTo != currentBridgeFrom && currentBridgeTo >= 0 && currentBridgeFrom >= 0 && currentBridgeTo < Areas.Count && currentBridgeFrom < Areas.Count)
            {
                SoundPlayer.Click();

                Bridges.Add(new Bridge(currentBridgeTo, currentBridgeFrom));

                // Both fields reset to 0 only after a bridge has been added.
                currentBridgeTo = 0;
                currentBridgeFrom = 0;
            }
        }

        for (int i = 0; i < Bridges.Count; ++i)
        {
            // Each bridge is listed as a button; clicking it deletes that bridge.
            if (GUI.Button(new Rect(labelWidth + textFieldWidth, factionRowY + (lineHeight*(3+i)), buttonWidth, lineHeight), "Bridge: " + Bridges[i].From + "-" + Bridges[i].To))
            {
                SoundPlayer.Click();

                Bridges.RemoveAt(i);
                // Stepping the index back keeps the loop on the element that shifted into the
                // removed slot.
                i = i - 1;
            }
        }

        if (GUI.Button(new Rect(labelWidth, lineHeight * 9f, buttonWidth, lineHeight), "Save Map"))
        {
            SoundPlayer.Click();
            
            Save();
        }
    }
}
