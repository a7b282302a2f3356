/*
 * Each frame, copies the sorting layer of the SpriteRenderer on this object or its nearest parent
 * onto this MeshRenderer, one sorting order higher, so the text draws above the sprite. It does
 * nothing if either renderer is missing.
 */
using UnityEngine;

public class TextSorting : MonoBehaviour {

    private MeshRenderer meshRenderer;
    private SpriteRenderer spriteRenderer;

    void Start() {
        meshRenderer = GetComponent<MeshRenderer>();
        spriteRenderer = GetComponentInParent<SpriteRenderer>();
    }
	
	void Update () {
	    UpdateSorting();
	}

    void UpdateSorting() {
        if (meshRenderer == null || spriteRenderer == null) {
            return;
        }
        meshRenderer.sortingLayerID = spriteRenderer.sortingLayerID;
        meshRenderer.sortingLayerName = spriteRenderer.sortingLayerName;
        meshRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
    }
}
