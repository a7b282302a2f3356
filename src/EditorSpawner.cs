/*
 * Uses the same grid layout as the save list but for files in "Maps/", and sets each button up as
 * a ChooseEditorButton. The folder is created first, since Directory.GetFiles throws when it is
 * absent.
 */
using UnityEngine;
using System.IO;

public class EditorSpawner : MonoBehaviour {

	public GameObject ChooseEditorButton;

	public float Width = 2f;
	public float Height = 1f;
	public int Columns = 5;

	void Start () {
		if (!Directory.Exists ("Maps/")) {
			Directory.CreateDirectory ("Maps/");
		}
		string[] paths = Directory.GetFiles ("Maps/");
		// Integer division i / Columns gives the row and i % Columns the column.
		for (int i = 0; i < paths.Length; i++) {
			var editorButton = (GameObject)Instantiate (this.ChooseEditorButton, this.transform.position + new Vector3 ((i % Columns) * Width, -(i / Columns) * Height, 0), Quaternion.identity);
			var script = editorButton.GetComponent<ChooseEditorButton> ();
			script.Setup (paths[i]);
		}
	}

	void Update () {
		
	}
}
