/*
 * Fades the screen to black, switches scene, then fades back in, using one instance that persists
 * across scenes. The coroutine updates fadedValue and the loading flag, and OnGUI only reads them:
 * a black overlay at that alpha, plus a loading label while loading and almost fully black.
 */
using UnityEngine;
using System.Collections;

public class LevelChanger : MonoBehaviour {
    public static LevelChanger I;

    public float FadeSpeed = 1.0f;

    private float fadedValue = 0;

    private Texture2D texture;

    private bool loading;

    private Coroutine currentCoroutine;

    private GUIStyle guiStyle;

    void Start(){
        if(I == null){
            I = this;
            DontDestroyOnLoad(gameObject);
            texture = new Texture2D(1, 1);
            loading = false;
            guiStyle = new GUIStyle();
            guiStyle.font = ResourceFetcher.FetchFont();
            guiStyle.fontSize = 52;
            guiStyle.normal.textColor = Color.white;
            guiStyle.alignment = TextAnchor.MiddleCenter;
        } else if(I != null) {
            Destroy(gameObject);
        }
    }

    void Update(){
        if(Camera.main != null)
            transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.position.z);
    }

    void OnGUI(){
        // fadedValue is the overlay alpha, and drawing is skipped once it is nearly zero.
        if(fadedValue > 0.005){
            texture.SetPixels(new Color[] { new Color(0, 0, 0, fadedValue) });
            texture.Apply();
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
        }

        if(loading && fadedValue > 0.95){
            GUI.Label(new Rect((Screen.width * 0.5f) - 100f, (Screen.height * 0.5f) - 100f, 200, 200), new GUIContent("Loading..."), guiStyle);
        }
    }

    public void Load(string name){
        // A second request during fade-in is ignored. After the scene loads, loading is false
        // again, so a new request cancels the fade-out and fades in from the current alpha.
        if(loading) 
            return;

        if(currentCoroutine != null){
            StopCoroutine(currentCoroutine);
            currentCoroutine = null;
        }
        
        currentCoroutine = StartCoroutine(LoadCoroutine(name));
    }

    IEnumerator LoadCoroutine(string name){
        loading = true;
        // Alpha rises by FadeSpeed per second, so a FadeSpeed of 1 takes about one second to reach
        // black.
        while(fadedValue < 0.999f){
            fadedValue += Time.deltaTime * FadeSpeed;
            yield return new WaitForEndOfFrame();
        }
        fadedValue = 1;

        Application.LoadLevel(name);
        loading = false;

        while(fadedValue > 0.005f){
            fadedValue -= Time.deltaTime * FadeSpeed;
            yield return new WaitForEndOfFrame();
        }
        fadedValue = 0;
    }

    public static void LoadScene(string name){
        // Without an instance the scene changes at once, with no fade.
        if(I == null){
            Application.LoadLevel(name);
            return;
        }
        I.Load(name);
    }
}
