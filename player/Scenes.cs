using UnityEngine;

/// <summary>
/// The three scenes that the scripts load, as the host's part of loading a scene: each builder puts
/// the scene's GameObjects in place with the fields the scene sets.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.Register("MainMenu", MainMenu);
        Host.Register("Game", Game);
        Host.Register("Editor", Editor);
    }

    static void MainMenu()
    {
        MainCamera(5);
        new GameObject("LevelChanger", typeof(LevelChanger));
        Button<GenerateGameButton>("Generate Game", new Vector3(-6, 4));
        Button<NewEditorButton>("New Map", new Vector3(6, 4));

        var newGame = Spawner<NewGameSpawner>(-6);
        newGame.Columns = 1;
        newGame.NewGameButton = Prefab<NewGameButton>();
        var continueGame = Spawner<ContinueSpawner>(0);
        continueGame.Columns = 1;
        continueGame.ContinueButton = Prefab<ContinueButton>();
        var editor = Spawner<EditorSpawner>(6);
        editor.Columns = 1;
        editor.ChooseEditorButton = Prefab<ChooseEditorButton>();

        var die = (GameObject)Object.Instantiate(ResourceFetcher.FetchDicePrefab(1), new Vector3(0, -3), Quaternion.identity);
        die.AddComponent<Rotater>().Speed = 45;
    }

    static void Game()
    {
        var camera = MainCamera(8);
        camera.AddComponent<CameraScript>().UseClickMoving = true;
        var ui = UICamera(camera);
        new GameObject("GameController", typeof(GameController));
        new GameObject("AIController", typeof(AIController));
        var fightManager = new GameObject("FightManager", typeof(FightManager)) { layer = ui.layer };
        fightManager.transform.position = new Vector3(0, -5, -5);
        fightManager.transform.parent = ui.transform;
        OnUI(Button<EndButton>("End Turn", new Vector3(11, -7, -5)), ui);
        OnUI(Button<GameOverButton>("Game Over", new Vector3(0, 0, -5)), ui).Scene = "MainMenu";
        MenuButton(ui);
    }

    static void Editor()
    {
        var camera = MainCamera(8);
        camera.AddComponent<CameraScript>().UseClickMoving = false;
        new GameObject("EditorController", typeof(EditorController));
        MenuButton(UICamera(camera));
    }

    /// <summary>A LoadScene button back to the menu, kept on screen under the UI camera.</summary>
    static void MenuButton(GameObject ui) => OnUI(Button<LoadScene>("Menu", new Vector3(-11, -7, -5)), ui).LoadLevel = "MainMenu";

    /// <summary>
    /// A camera that draws the UI layer alone, above the main camera, which no longer draws it; it is
    /// never moved or zoomed, so what is under it stays on screen.
    /// </summary>
    static GameObject UICamera(GameObject main)
    {
        var ui = new GameObject("UI Camera", typeof(Camera)) { tag = "UICamera", layer = 5 };
        ui.transform.position = main.transform.position;
        var camera = ui.GetComponent<Camera>();
        camera.orthographicSize = 8;
        camera.depth = main.GetComponent<Camera>().depth + 1;
        camera.cullingMask = 1 << ui.layer;
        main.GetComponent<Camera>().cullingMask &= ~camera.cullingMask;
        return ui;
    }

    /// <summary>A button and its label on the UI camera's layer, under it.</summary>
    static T OnUI<T>(T button, GameObject ui) where T : Component
    {
        button.gameObject.layer = button.transform.GetChild(0).gameObject.layer = ui.layer;
        button.transform.parent = ui.transform;
        return button;
    }

    static GameObject MainCamera(float size)
    {
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographicSize = size;
        camera.GetComponent<Camera>().backgroundColor = new Color(0.2f, 0.4f, 0.7f);
        return camera;
    }

    static T Spawner<T>(float column) where T : Component
    {
        var spawner = new GameObject(typeof(T).Name, typeof(T));
        spawner.transform.position = new Vector3(column, 2.5f);
        return spawner.GetComponent<T>();
    }

    /// <summary>A button asset, in no scene, that a spawner clones; Setup writes its label.</summary>
    static GameObject Prefab<T>() where T : Component => Host.Prefab(Button<T>(typeof(T).Name, Vector3.zero).gameObject);

    /// <summary>A box collider, a sprite, and a child TextMesh label drawn above the sprite.</summary>
    static T Button<T>(string label, Vector3 position) where T : Component
    {
        var button = new GameObject(label, typeof(PolygonCollider2D), typeof(SpriteRenderer), typeof(T));
        button.transform.position = position;
        button.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -0.4f), new Vector2(1, -0.4f), new Vector2(1, 0.4f), new Vector2(-1, 0.4f) };
        var text = new GameObject("Label", typeof(TextMesh), typeof(TextSorting));
        text.transform.position = position;
        text.transform.parent = button.transform;
        var textMesh = text.GetComponent<TextMesh>();
        textMesh.text = label;
        textMesh.font = ResourceFetcher.FetchFont();
        textMesh.color = Color.black;
        textMesh.anchor = TextAnchor.MiddleCenter;
        text.GetComponent<MeshRenderer>().material = textMesh.font.material;
        return button.GetComponent<T>();
    }
}
