// Stand-in of the Unity engine: the host's side of it, for player/ and tests/ alone. It registers
// a scene builder under a scene name, loads scenes, sets the input of the next frame, runs frames
// as Unity's player loop does, and draws the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<string> sounds = new List<string>();
        internal static int frame;
        internal static string pendingScene;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static GameObject hovered;

        /// <summary>The scene loaded last.</summary>
        public static string Scene { get; private set; }

        /// <summary>The builder puts the scene's GameObjects in place, as a scene file would.</summary>
        public static void Register(string scene, Action builder) => builders[scene] = builder;

        /// <summary>Destroys every object that DontDestroyOnLoad does not keep, then builds the scene.</summary>
        public static void Load(string scene)
        {
            foreach (var g in objects.Where(g => g.transform.parent is null && !g.kept).ToList())
            {
                DestroyNow(g);
            }
            Scene = scene;
            builders[scene]();
        }

        /// <summary>A fresh start, as a new run of the player: no objects, no input, frame 0.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            destroyQueue.Clear();
            sounds.Clear();
            Input.Clear();
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
            GUI.controls.Clear();
            GUI.focus = null;
            frame = 0;
            pendingScene = Scene = null;
            hovered = null;
        }

        /// <summary>Takes a GameObject and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject gameObject) => gameObject.MakeAsset();

        /// <summary>Input for the next frame; calls before one frame add up. The mouse stays where it is put.</summary>
        public static void SetInput(Vector3? mouse = null, int? press = null, int? release = null, KeyCode? key = null, float scroll = 0, string typed = "")
        {
            Input.mousePosition = mouse ?? Input.mousePosition;
            if (press.HasValue)
            {
                Input.buttonsDown.Add(press.Value);
            }
            if (release.HasValue)
            {
                Input.buttonsUp.Add(release.Value);
            }
            if (key.HasValue)
            {
                Input.keys.Add(key.Value);
            }
            Input.scroll += scroll;
            Input.typed += typed;
        }

        /// <summary>
        /// One frame: Start for behaviours added before it, mouse messages, Update, coroutine steps,
        /// LateUpdate, OnGUI; then the destroyed objects go and a scene asked for is loaded.
        /// </summary>
        public static void Frame()
        {
            frame++;
            foreach (var behaviour in Behaviours().Where(b => !b.started && b.addedFrame < frame))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            MouseMessages();
            Started().ForEach(b => b.Send("Update"));
            Started().ForEach(b => b.StepCoroutines());
            Started().ForEach(b => b.Send("LateUpdate"));
            GUI.Begin();
            Started().ForEach(b => b.Send("OnGUI"));
            destroyQueue.ToList().ForEach(DestroyNow);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
            Input.Clear();
        }

        /// <summary>
        /// Each object with a renderer that a camera draws: its name, screen position through the
        /// highest camera that renders its layer, colour, scale where not 1, and a
        /// TextMesh's text; the GUI controls of the last OnGUI; the sounds played since the last call.
        /// </summary>
        public static string Show()
        {
            var camera = Camera.main;
            var screen = new StringBuilder(FormattableString.Invariant($"scene {Scene}, frame {frame}"));
            screen.AppendLine(camera == null ? string.Empty : FormattableString.Invariant($", camera at {camera.transform.position}, size {camera.orthographicSize:0.##}"));
            var cameras = Camera.All;
            foreach (var g in objects)
            {
                var renderer = g.GetComponent<Renderer>();
                var through = cameras.FirstOrDefault(c => c.Renders(g));
                if (renderer == null || through == null)
                {
                    continue;
                }
                var textMesh = g.GetComponent<TextMesh>();
                var at = through.WorldToScreenPoint(g.transform.position);
                var scale = g.transform.lossyScale;
                screen.Append(FormattableString.Invariant($"{g.name} at ({at.x:0}, {at.y:0}) {(textMesh == null ? renderer.ShownColor : textMesh.color)}"));
                screen.Append((scale - new Vector3(1, 1, 1)).sqrMagnitude > 1e-6f ? " scale " + scale : string.Empty);
                screen.AppendLine(textMesh == null ? string.Empty : " \"" + textMesh.text + "\"");
            }
            GUI.controls.ForEach(c => screen.AppendLine("GUI " + c));
            sounds.ForEach(s => screen.AppendLine("sound " + s));
            sounds.Clear();
            return screen.ToString();
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static List<MonoBehaviour> Started() => Behaviours().Where(b => b.started && !b.destroyed).ToList();

        /// <summary>
        /// The object under the mouse, inside its PolygonCollider2D, tried camera by camera from the
        /// highest depth, each seeing only the layers it renders, the one nearest the camera first,
        /// gets OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDown.
        /// </summary>
        static void MouseMessages()
        {
            GameObject hit = null;
            foreach (var camera in Camera.All.TakeWhile(c => hit == null))
            {
                var point = camera.ScreenPointToRay(Input.mousePosition).GetPoint(0);
                hit = objects.Where(g => camera.Renders(g) && g.GetComponent<PolygonCollider2D>()?.Contains(point) == true).OrderBy(g => g.transform.position.z).FirstOrDefault();
            }
            if (hovered != hit)
            {
                if (hovered != null)
                {
                    Send(hovered, "OnMouseExit");
                }
                hovered = hit;
                if (hit != null)
                {
                    Send(hit, "OnMouseEnter");
                }
            }
            if (hit != null)
            {
                Send(hit, "OnMouseOver");
                if (Input.GetMouseButtonDown(0))
                {
                    Send(hit, "OnMouseDown");
                }
            }
        }

        static void Send(GameObject target, string message) => target.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(message));

        static void DestroyNow(Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (var g in gameObject.SelfAndDescendants().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                gameObject.transform.parent = null;
            }
            else if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }
    }
}
