/*
 * Shows a faction's name with the number of map areas it owns, or DEFEATED when it owns none.
 * Setup supplies the faction and styles the text, and the count is refreshed every frame.
 */
using System.Linq;
using UnityEngine;

public class FactionText : MonoBehaviour
{
    private Faction faction;

    private TextMesh textMesh;

    private void Start()
    {
    }

    private void Update()
    {
        this.UpdateText();
    }

    private void UpdateText()
    {
        int count = 0;

        if (GameController.I != null)
        {
            // Areas are matched by the Faction object resolved from their index, so the count
            // follows ownership changes as soon as an area's index changes.
            count = GameController.I.Areas.Count((area) => area.Faction == faction);
        }

        this.textMesh.text = faction.Name + " (" + (count < 1 ? "DEFEATED" : count.ToString()) + ")";
    }

    public void Setup(Faction argFaction)
    {
        faction = argFaction;

        textMesh = GetComponent<TextMesh>();

        textMesh.alignment = TextAlignment.Center;
        textMesh.anchor = TextAnchor.MiddleCenter;

        textMesh.fontSize = 72;

        // Same styling as the area labels: size 72 at 0.05 scale, black, drawn with the fetched
        // font's material.
        textMesh.transform.localScale *= 0.05f;

        textMesh.color = Color.black;

        textMesh.font = ResourceFetcher.FetchFont();

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.material = textMesh.font.material;

        this.UpdateText();
    }
}
