/*
 * Generic menu button that plays a click sound and loads the scene named in LoadLevel, easing its
 * scale up while hovered.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public float LerpTime = 5;
    public float HoverScale = 1.1f;
    /// <summary>
    /// Set per button in the Inspector to choose the destination scene.
    /// </summary>
    public string LoadLevel = string.Empty;

    private Vector3 originalScale, targetScale;
    bool hover;

    // Use this for initialization
    void Start()
    {
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        targetScale = originalScale * (hover ? HoverScale : 1f);
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, LerpTime * Time.deltaTime);
    }

    void OnMouseDown()
    {
        SoundPlayer.Click();
        LevelChanger.LoadScene(LoadLevel);
    }

    void OnMouseEnter()
    {
        hover = true;
        SoundPlayer.Hover();
    }

    void OnMouseExit()
    {
        hover = false;
    }
}
