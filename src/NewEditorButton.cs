/*
 * Button that, on a left click, picks a map name with no file yet in "Maps/" and opens the editor
 * under that name. It scales up while hovered.
 */
using UnityEngine;
using System.IO;

public class NewEditorButton : MonoBehaviour
{
	public float LerpTime = 5.0f;
	public float HoverScale = 1.1f;
	Vector3 originalScale;
	Vector3 targetScale;
	bool hover;


	void Start ()
	{
		this.originalScale = transform.localScale;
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
			string mapName = "Unnamed";
			// Tries "Unnamed", then "Unnamed2", "Unnamed3" and so on, stopping at the first name
			// with no matching .dw file.
			for (int i = 2; i < 999; i++) {
				if (!File.Exists ("Maps/" + mapName + ".dw")) {
					break;
				}
				mapName = "Unnamed" + i;
			}
			EditorController.MapName = mapName;
			LevelChanger.LoadScene ("Editor");
		}
	}

	void OnMouseEnter(){
		hover = true;
		SoundPlayer.Hover ();
	}

	void OnMouseExit(){
		hover = false;
	}
}
