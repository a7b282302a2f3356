/*
 * Creates the "Saves/" folder if it is missing, then places one ContinueButton per file in it.
 * Buttons fill rows of Columns left to right, and each row steps down by Height.
 */
using UnityEngine;
using System.IO;

public class ContinueSpawner : MonoBehaviour {

	public GameObject ContinueButton;

	public float Width = 2f;
	public float Height = 1f;
	public int Columns = 5;

	void Start () {
		if (!Directory.Exists ("Saves/")) {
			Directory.CreateDirectory ("Saves/");
		}

		string[] paths = Directory.GetFiles ("Saves/");
		for (int i = 0; i < paths.Length; i++) {
			// With Columns 5, the seventh file (i = 6) lands one Width to the right and one Height
			// below the spawner.
			var continueButton = (GameObject)Instantiate (this.ContinueButton, this.transform.position + new Vector3 ((i % Columns) * Width, -(i / Columns) * Height, 0), Quaternion.identity);
			var script = continueButton.GetComponent<ContinueButton> ();
			script.Setup (paths[i]);
		}
	}

	void Update () {
		
	}
}
