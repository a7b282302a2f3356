// Stand-in of the Unity engine: camera, renderers, meshes, text, assets, sound and colliders.
// Nothing is drawn or played: each keeps what the scripts set, and Host.Show prints the screen
// as text. Only the members that the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Orthographic: orthographicSize is half the screen's height in world units.</summary>
    public sealed class Camera : Component
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        /// <summary>One bit a layer: the layers this camera draws and hits with the mouse.</summary>
        public int cullingMask = -1;
        public float depth;

        /// <summary>The camera on the GameObject tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Every camera in the scene, the highest depth first.</summary>
        internal static List<Camera> All => Host.objects.Select(g => g.GetComponent<Camera>()).Where(c => c != null).OrderByDescending(c => c.depth).ToList();

        internal bool Renders(GameObject gameObject) => (cullingMask & 1 << gameObject.layer) != 0;

        float UnitsPerPixel => orthographicSize * 2 / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f) * UnitsPerPixel;
            return new Ray(origin, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x / UnitsPerPixel + Screen.width / 2f, offset.y / UnitsPerPixel + Screen.height / 2f, offset.z);
        }
    }

    public class Renderer : Component
    {
        Material assigned;
        bool own;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public ShadowCastingMode shadowCastingMode;
        public bool receiveShadows = true;

        /// <summary>The renderer's own copy of its material, made on first use after a clone.</summary>
        public Material material
        {
            get
            {
                if (!own && assigned != null)
                {
                    assigned = new Material(assigned);
                    own = true;
                }
                return assigned;
            }
            set
            {
                assigned = value;
                own = true;
            }
        }

        internal virtual Color ShownColor => assigned == null ? Color.white : assigned.color;

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Renderer)base.CopyTo(owner);
            copy.own = false;
            return copy;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override Color ShownColor => color;
    }

    public sealed class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) => Array.Resize(ref positions, count);

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetWidth(float start, float end) { }

        public void SetColors(Color start, Color end) { }
    }

    public enum TextAlignment { Left, Center }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public enum FontStyle { Normal }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text = string.Empty;
        public TextAlignment alignment;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        public Font font;
        public float characterSize = 1;
        public FontStyle fontStyle;
        public bool richText = true;
        public float tabSize = 4;
        public float lineSpacing = 1;
        public float offsetZ;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;

        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>The collider's points are placed at the object's position and scaled by its scale.</summary>
    public sealed class PolygonCollider2D : Component
    {
        public bool isTrigger;
        public Vector2[] points = new Vector2[0];

        internal bool Contains(Vector3 world)
        {
            var scale = transform.lossyScale;
            if (Mathf.Abs(scale.x) < 1e-4f || Mathf.Abs(scale.y) < 1e-4f)
            {
                return false;
            }
            float x = (world.x - transform.position.x) / scale.x, y = (world.y - transform.position.y) / scale.y;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > y) != (b.y > y) && x < (b.x - a.x) * (y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public sealed class Font : Object
    {
        public Material material = new Material();
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Texture2D : Object
    {
        Color[] pixels;

        public Texture2D(int width, int height) => pixels = new Color[width * height];

        public void SetPixels(Color[] colors) => pixels = colors;

        public void Apply()
        {
        }

        internal Color Pixel => pixels[0];
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Component
    {
        /// <summary>Notes the clip for the screen: Host.Show lists the sounds played since it last ran.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.sounds.Add(clip?.name ?? "(no clip)");
    }

    /// <summary>
    /// Loads the blank placeholder assets of the Resources folder beside this assembly: null where no
    /// file Resources/path.* exists.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Path.GetFileName(path);
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, file + ".*").Any())
            {
                return null;
            }
            var key = typeof(T).Name + ":" + path;
            if (!loaded.TryGetValue(key, out var asset))
            {
                loaded[key] = asset = Create(typeof(T), file);
            }
            return (T)asset;
        }

        /// <summary>A GameObject loads as a model would: a mesh and a renderer, in no scene.</summary>
        static Object Create(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                var model = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
                model.GetComponent<MeshRenderer>().material = new Material { name = name };
                return model.MakeAsset();
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
