/*
 * Three-dimensional structure model for the parent area. Each time the area's dice or owner
 * change, it destroys the previous model and spawns the prefab for the new dice count at this
 * position. It colours every child mesh with the faction colour, or white when there is no
 * faction. The new model is parented here so it moves with the area.
 */
using UnityEngine;

public class StructureIndicator3d : MonoBehaviour
{
	AreaScript areaScript;

	GameObject spawnedIndicator;

	int lastDice = -1, lastFaction = -1;

	void Start ()
	{
		areaScript = GetComponentInParent<AreaScript> ();
	}

	void Update ()
	{
		UpdateStructure ();
	}

	void UpdateStructure ()
	{
		if (areaScript == null) {
			return;
		}

		if (areaScript.Dice != lastDice || areaScript.FactionIndex != lastFaction) {
			if (spawnedIndicator != null) {
				Destroy (spawnedIndicator);
			}

			lastDice = areaScript.Dice;
			lastFaction = areaScript.FactionIndex;
			var prefab = ResourceFetcher.FetchStructurePrefab (lastDice);

			spawnedIndicator = (GameObject)Instantiate (prefab, transform.position, prefab.transform.rotation);
			Color color = Color.white;
			if (areaScript.Faction != null) {
				color = areaScript.Faction.Color;
			}
			var meshRenderers = spawnedIndicator.GetComponentsInChildren<MeshRenderer>();
			if (meshRenderers != null) {
				foreach (var meshRenderer in meshRenderers) {
					meshRenderer.material.color = color;
				}
			}
			// The model is parented only after it is placed, and it keeps the world position it
			// was given.
			spawnedIndicator.transform.parent = transform;
		}
	}
}
