/*
 * Menu button for one saved map file. While the pointer is over it, it grows toward a hover scale.
 * A left click opens that map in the editor scene, and a right click deletes the file and removes
 * the button. Setup must be given the file path before clicks have a map to act on.
 */
using UnityEngine;
using System.IO;
using System.Linq;

public class ChooseEditorButton : MonoBehaviour
{
	string mapname;
	string path;

	public float LerpTime = 5.0f;
	public float HoverScale = 1.1f;
	Vector3 originalScale;
	Vector3 targetScale;
	bool hover;
	TextMesh textMesh;

	void Start ()
	{
		this.originalScale = transform.localScale;
		textMesh = GetComponentInChildren<TextMesh> ();
	}

	void Update ()
	{
		this.targetScale = this.originalScale * (hover ? HoverScale : 1);
		this.transform.localScale = Vector3.Lerp (transform.localScale, targetScale, LerpTime * Time.deltaTime);
	}

	void OnMouseOver ()
	{
		if (Input.GetMouseButtonDown (0)) {
			SoundPlayer.Click ();
			EditorController.MapName = this.mapname;
			LevelChanger.LoadScene ("Editor");
		} else if (Input.GetMouseButtonDown (1)) {
			SoundPlayer.Click ();
			File.Delete (this.path);
			Destroy (this.gameObject);
		}
	}

	void OnMouseEnter ()
	{
		hover = true;
		SoundPlayer.Hover ();
	}

	void OnMouseExit ()
	{
		hover = false;
	}

	public void Setup (string argPath)
	{
		textMesh = GetComponentInChildren<TextMesh> ();
		this.path = argPath;
		// Turns backslashes into slashes, keeps the last path segment and strips ".dw", so
		// "Maps\Cave.dw" becomes "Cave".
		this.mapname = argPath.Replace('\\', '/').Split ('/').Last ().Replace (".dw", string.Empty);
		this.textMesh.text = this.mapname;
	}
}
