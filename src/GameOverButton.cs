/*
 * Button hidden at zero scale until the game is over or the player is dead, then grown to full
 * size. Clicking it calls SaveGame, which saves or deletes the game, and then loads Scene.
 */
using UnityEngine;

public class GameOverButton : MonoBehaviour
{

	Vector3 originalScale;
	Vector3 targetScale;

	public float LerpTime = 1.0f;
	public float HoverScale = 1.1f;

	public string Scene = "MainMenu";

	bool hover;

	void Start(){
		this.originalScale = transform.localScale;
		this.transform.localScale = Vector3.zero;
	}

	void Update ()
	{
		// The target stays zero while play continues, so hovering has no visible effect until the
		// button is shown.
		this.targetScale = (GameController.I.GameOver || GameController.I.PlayerDead ? this.originalScale : Vector3.zero) * (hover ? HoverScale : 1);
		this.transform.localScale = Vector3.Lerp (transform.localScale, targetScale, LerpTime * Time.deltaTime);
	}

	void OnMouseDown ()
	{
		SoundPlayer.Click ();
		GameController.I.SaveGame ();
		LevelChanger.LoadScene (Scene);
	}

	void OnMouseEnter(){
		hover = true;
		SoundPlayer.Hover ();
	}

	void OnMouseExit(){
		hover = false;
	}

}
