/*
 * Snaps this object to the hex cell under the mouse each frame and exposes that cell, which the
 * editor uses for painting.
 */
using UnityEngine;

public class SelectionIndicator : MonoBehaviour
{
    public HexPosition CurrentHexPosition;

    private void Start()
    {
    }

    private void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Distance along the ray to the z = 0 plane, so pos is the cursor's point on that plane.
        float dist = -Camera.main.transform.position.z / ray.direction.z;
        Vector3 pos = ray.GetPoint(dist);

        CurrentHexPosition = HexPosition.FromWorldPosition(pos);
        transform.position = CurrentHexPosition.WorldPosition;
    }
}
