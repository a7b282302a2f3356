/*
 * Button for one saved map: Setup loads the map file and shows its name, and a click hands that
 * map to GameController with a random player faction and a time-stamped save path before loading
 * the Game scene. Hover scaling works as in the other menu buttons.
 */
using UnityEngine;
using System;

public class NewGameButton : MonoBehaviour
{
    public float LerpTime = 5f;
    public float HoverScale = 1.1f;

    private GameInfo gameInfo;
    private Vector3 originalScale, targetScale;
    bool hover;
    private TextMesh textMesh;
    
    // Use this for initialization
    void Start()
    {
        originalScale = transform.localScale;
        textMesh = GetComponentInChildren<TextMesh>();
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

        GameController.LoadedGame = gameInfo;
        GameController.PlayerFaction = UnityEngine.Random.Range(0, gameInfo.Factions.Length);

        GameController.SaveLocation = "Saves/" + gameInfo.MapName + " " + DateTime.Now.Year + " " + DateTime.Now.Month + " " + DateTime.Now.Day + " " + DateTime.Now.Hour + " " + DateTime.Now.Minute + " " + DateTime.Now.Second + ".dw";
        
        LevelChanger.LoadScene("Game");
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

    public void Setup(string path)
    {
        // Fetched here as well as in Start because the spawner calls Setup right after
        // Instantiate, before Start has run.
        textMesh = GetComponentInChildren<TextMesh>();
        gameInfo = Loader.Load(path);
        textMesh.text = gameInfo.MapName;
    }
}
