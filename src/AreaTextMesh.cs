/*
 * Shows a map area's name as a centred black text label and refreshes it every frame. Setup must
 * run before the first Update, because UpdateText reads the text mesh and the area, and only Setup
 * assigns them.
 */
using UnityEngine;

public class AreaTextMesh : MonoBehaviour
{
    private HexArea area;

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
        this.textMesh.text = area.Name;
    }

    public void Setup(HexArea argArea)
    {
        area = argArea;

        textMesh = GetComponent<TextMesh>();

        textMesh.alignment = TextAlignment.Center;
        textMesh.anchor = TextAnchor.MiddleCenter;

        textMesh.fontSize = 72;

        // Font size 72 scaled by 0.05 keeps the label small in world space.
        textMesh.transform.localScale *= 0.05f;

        textMesh.color = Color.black;

        textMesh.font = ResourceFetcher.FetchFont();

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // The renderer uses the font's own material so that the fetched font's glyphs are drawn.
        meshRenderer.material = textMesh.font.material;

        this.UpdateText();
    }
}
