/*
 * Menu button for one save file. Setup loads the game data from the path and shows the file name.
 * A left click hands that game, its player faction and the path to GameController's statics, then
 * loads the game scene; a right click deletes the file and the button. Hovering eases the scale up
 * by HoverScale.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour
{
	public float LerpTime = 5.0f;
	public float HoverScale = 1.1f;
	Vector3 originalScale;
	Vector3 targetScale;
	bool hover;
	TextMesh textMesh;
	GameInfo gameInfo;
	string path;

	void Start ()
	{
		this.originalScale = transform.localScale;
		textMesh = GetComponentInChildren<TextMesh> ();
	}

	void Update ()
	{
		this.targetScale = this.originalScale * (hover ? HoverScale : 1);
		// Lerping by LerpTime * deltaTime each frame closes a share of the remaining gap, so the
		// scale eases toward the target instead of jumping.
		this.transform.localScale = Vector3.Lerp (transform.localScale, targetScale, LerpTime * Time.deltaTime);
	}

	void OnMouseOver ()
	{
		if (Input.GetMouseButtonDown (0)) {
			SoundPlayer.Click ();
			GameController.LoadedGame = this.gameInfo;
			GameController.PlayerFaction = this.gameInfo.PlayerFaction;
			GameController.SaveLocation = this.path;
			LevelChanger.LoadScene ("Game");
		} else if (Input.GetMouseButtonDown (1)) {
			SoundPlayer.Click();
			System.IO.File.Delete(this.path);
			Destroy(this.gameObject);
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
		this.gameInfo = Loader.Load (argPath);
		this.path = argPath;
		// Shows the last path segment without ".dw": "Saves/Game1.dw" is shown as "Game1".
		this.textMesh.text = argPath.Replace('\\', '/').Split ('/') [argPath.Replace('\\', '/').Split ('/').Length - 1].Replace (".dw", string.Empty);
	}
}
