/*
 * Sprite that shows the structure for its parent area's dice count, tinted with the owning
 * faction's colour. It is redrawn only when the dice or the owner change.
 */
using UnityEngine;

public class StructureIndicator : MonoBehaviour
{

	SpriteRenderer spriteRenderer;

	AreaScript areaScript;

	/// <summary>
	/// Cache of the last drawn dice count and owner; -1 marks that nothing has been drawn yet.
	/// </summary>
	int lastDice = -1, lastFaction = -1;

	void Start ()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
		areaScript = GetComponentInParent<AreaScript> ();
	}

	void Update ()
	{
		UpdateSprite ();
	}

	void UpdateSprite ()
	{
		if (areaScript == null || spriteRenderer == null) {
			return;
		}

		if (areaScript.Dice != lastDice || areaScript.FactionIndex != lastFaction) {
			lastDice = areaScript.Dice;
			lastFaction = areaScript.FactionIndex;
			var sprite = ResourceFetcher.FetchStructure (lastDice);

			spriteRenderer.sprite = sprite;
			Color color = Color.white;
			if (areaScript.Faction != null) {
				color = areaScript.Faction.Color;
			}
			// The colour is scaled by 0.9 and then by 0.75, so a pure red faction gives r = 0.675
			// at full alpha, and an area with no faction gets grey at 0.675.
			color *= 0.9f;
			float darkenRate = 0.75f;

			spriteRenderer.color = new Color (color.r * darkenRate, color.g * darkenRate, color.b * darkenRate, 1.0f);

		}
	}
}
