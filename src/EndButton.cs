/*
 * Scales the end-turn button in and out. It eases towards its starting size on the player's turn
 * and towards zero otherwise, grows by HoverScale while the pointer is over it, and ends the turn
 * when clicked.
 */
using UnityEngine;

public class EndButton : MonoBehaviour
{
    private Vector3 originalScale;
    private Vector3 targetScale;

    private bool hover;

    public float LerpTime   = 5f;
    public float HoverScale = 1.1f;

    private void Start()
    {
        originalScale = this.transform.localScale;
    }

    private void Update()
    {
        this.targetScale = (GameController.I.PlayerTurn ? originalScale : Vector3.zero) * (hover ? HoverScale : 1f);

        // Lerping by LerpTime times deltaTime closes a fixed fraction of the remaining gap each
        // frame. Example: 5 times 0.02 s closes 10%.
        this.transform.localScale = Vector3.Lerp(this.transform.localScale, targetScale, LerpTime * Time.deltaTime);
    }

    private void OnMouseDown()
    {
        SoundPlayer.Click();
        
        GameController.I.EndTurn();
    }

    private void OnMouseEnter()
    {
        hover = true;

        SoundPlayer.Hover();
    }

    private void OnMouseExit()
    {
        hover = false;
    }
}
