/*
 * Editor view of one painted tile. It keeps the tile's HexArea data and colours its mesh by the
 * faction that the area's index selects from the editor's list. It labels the tile with its index,
 * name, faction, dice count and sea flag. Middle-clicking the tile removes it from the editor list
 * and destroys it.
 */
using UnityEngine;

public class EditorTile : MonoBehaviour
{
    public Faction Faction
    {
        get
        {
            // An index with no matching faction gives null, and the label then shows the raw
            // number instead of a name.
            return (EditorController.I == null || this.HexArea.Faction < 0 || this.HexArea.Faction >= EditorController.I.Factions.Count) ? null : EditorController.I.Factions[this.HexArea.Faction];
        }
    }

    public Color FactionColor
    {
        get { return noMesh ? Camera.main.backgroundColor : (Faction == null) ? Color.white : Faction.Color; }
    }

    private MeshRenderer meshRenderer;

    public HexArea HexArea;
    
    private TextMesh textMesh;

    private bool noMesh;

    private void Start()
    {
        this.meshRenderer = GetComponent<MeshRenderer>();

        this.textMesh = GetComponentInChildren<TextMesh>();
    }

    private void Update()
    {
        // Tiles without a valid faction are not recoloured.
        if (this.Faction != null && meshRenderer != null)
        {
            this.meshRenderer.material.color = this.FactionColor;
        }

        if (textMesh != null)
        {
            // The shown index is the tile's place in the editor list, the same number the bridge
            // fields use. It shifts when an earlier tile is deleted.
            int index = EditorController.I.Areas.IndexOf(this);

            string factionName = this.Faction == null ? this.HexArea.Faction.ToString() : this.Faction.Name;

            this.textMesh.text = index + " - " + this.HexArea.Name + " (Faction: " + factionName + ") [" + this.HexArea.Dice + " dice]" + (noMesh ? " (sea)" : string.Empty);
        }
    }

    public void Setup(HexArea area)
    {
        HexArea = area;

        this.gameObject.name = area.Name;

        this.noMesh = area.NoMesh;
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(2))
        {
            SoundPlayer.Click();
            
            EditorController.I.Areas.Remove(this);

            Destroy(gameObject);
        }
    }
}
