/*
 * Die icon for one faction on the UI. During that faction's turn it swells to 1.5 times its size
 * and spins slowly. Once the faction owns no areas, it shrinks to 0.35 of its size and turns grey.
 * Setup must run before the first Update, since it records the base scale and the faction index.
 */
using UnityEngine;
using System.Linq;

public class TurnIndicator : MonoBehaviour
{
		int faction;
		Vector3 targetScale;
		Vector3 originalScale;
		MeshRenderer meshRenderer;

		// Use this for initialization
		void Start ()
		{
				this.meshRenderer = GetComponent<MeshRenderer> ();
		}

		// Update is called once per frame
		void Update ()
		{
				// Without a GameController, every faction counts as owning no areas.
				int ownedAreas = GameController.I == null ? 0 : GameController.I.Areas.Count (area => area.FactionIndex == faction);
				bool isTurn = GameController.I != null && GameController.I.Turn == faction;

				this.targetScale = isTurn ? (originalScale * 1.5f) : originalScale;
				if (ownedAreas < 1) {
						this.targetScale = originalScale * 0.35f;
						isTurn = false;
						if (meshRenderer != null) {
							meshRenderer.material.color = new Color (.35f, .35f, .35f, 1f);
						}
				}
				transform.localScale = Vector3.Lerp (transform.localScale, this.targetScale, 5 * Time.deltaTime);
				// Spins 30 degrees per second about the y axis, only during the owner's turn.
				transform.rotation = isTurn ? Quaternion.Euler (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + 30 * Time.deltaTime, transform.rotation.eulerAngles.z) : transform.rotation;
		}

		/// <summary>
		/// id is the faction's index in GameController.Factions, and it is matched against Turn and
		/// each area's owner.
		/// </summary>
		public void Setup (int id, Faction argFaction)
		{
				meshRenderer = GetComponent<MeshRenderer> ();
				if (meshRenderer != null) {
						meshRenderer.material.color = argFaction.Color;
				}
				this.faction = id;
				this.targetScale = this.transform.localScale;
				this.originalScale = this.transform.localScale;
		}
}
