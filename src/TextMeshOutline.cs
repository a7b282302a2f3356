/*
 * Draws an outline around a TextMesh by making eight child TextMesh copies at Start. In each
 * LateUpdate it copies the parent's text and style into every child, tints the child OutlineColor
 * and offsets it by Size in one of eight directions. The copies are pushed behind the text with
 * offsetZ + 1 and kept on the parent's sorting layer.
 */
using JetBrains.Annotations;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextMeshOutline : MonoBehaviour {
    private TextMesh textMesh;
    private MeshRenderer meshRenderer;

    public float Size = 1;
    public Color OutlineColor = Color.black;

    [UsedImplicitly]
    private void Start() {
        textMesh = GetComponent<TextMesh>();
        meshRenderer = GetComponent<MeshRenderer>();

        // Eight children, one for each direction returned by GetOffset.
        for (int i = 0; i < 8; i++) {
            var outline = new GameObject("outline", typeof(TextMesh));
            outline.transform.parent = transform;
            outline.transform.localScale = new Vector3(1, 1, 1);
            outline.layer = gameObject.layer;
            var outlineMeshRenderer = outline.GetComponent<MeshRenderer>();
            // A new Material for each child, so that changing a copy leaves the parent's material
            // untouched.
            outlineMeshRenderer.material = new Material(meshRenderer.material);
            outlineMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            outlineMeshRenderer.receiveShadows = false;
            outlineMeshRenderer.sortingLayerID = meshRenderer.sortingLayerID;
            outlineMeshRenderer.sortingLayerName = meshRenderer.sortingLayerName;
        }
    }

    [UsedImplicitly]
    private void LateUpdate() {
        var screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // Outline alpha is the text alpha squared. For example, text at 0.5 gives an outline at
        // 0.25, so the outline fades faster than the text.
        OutlineColor.a = textMesh.color.a * textMesh.color.a;
        // Iterates over every child, so each child of this object is expected to carry a TextMesh.
        for (int i = 0; i < transform.childCount; i++) {
            TextMesh tMesh = transform.GetChild(i).GetComponent<TextMesh>();
            tMesh.color = OutlineColor;
            tMesh.text = textMesh.text;
            tMesh.alignment = textMesh.alignment;
            tMesh.anchor = textMesh.anchor;
            tMesh.characterSize = textMesh.characterSize;
            tMesh.font = textMesh.font;
            tMesh.fontSize = textMesh.fontSize;
            tMesh.fontStyle = textMesh.fontStyle;
            tMesh.richText = textMesh.richText;
            tMesh.tabSize = textMesh.tabSize;
            tMesh.lineSpacing = textMesh.lineSpacing;
            // Places each copy one step behind the real text.
            tMesh.offsetZ = textMesh.offsetZ + 1;

            // The offset is a world-space distance. Diagonal copies sit √2 times farther out than
            // straight ones.
            var offset = GetOffset(i) * Size;
            var pos = transform.position + offset;

            tMesh.transform.position = pos;

            var childMeshRenderer = transform.GetChild(i).GetComponent<MeshRenderer>();
            childMeshRenderer.sortingLayerID = meshRenderer.sortingLayerID;
            childMeshRenderer.sortingLayerName = meshRenderer.sortingLayerName;
        }
    }

    /// <summary>
    /// For i from 0 to 7, gives directions clockwise starting straight up.
    /// </summary>
    private Vector3 GetOffset(int i) {
        switch (i % 8) {
            case 0:
                return new Vector3(0, 1, 0);
            case 1:
                return new Vector3(1, 1, 0);
            case 2:
                return new Vector3(1, 0, 0);
            case 3:
                return new Vector3(1, -1, 0);
            case 4:
                return new Vector3(0, -1, 0);
            case 5:
                return new Vector3(-1, -1, 0);
            case 6:
                return new Vector3(-1, 0, 0);
            case 7:
                return new Vector3(-1, 1, 0);
            default:
                return Vector3.zero;
        }
    }
}
