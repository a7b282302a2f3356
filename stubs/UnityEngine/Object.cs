// Stand-in of the Unity engine: objects, GameObjects, components, transforms and behaviours,
// with only the members that the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);

        /// <summary>
        /// Only a GameObject can be cloned here, as a component fails the cast, unlike Unity, which
        /// clones the component's GameObject and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ((GameObject)original).Clone(position, rotation, null);

        /// <summary>
        /// Only a GameObject is accepted here; Unity also takes a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            Host.objects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>[RequireComponent] adds what it names first.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(require.type.IsInstanceOfType))
                {
                    AddComponent(require.type);
                }
            }
            // No Awake or OnEnable is sent here, unlike Unity, which calls Awake as soon as the
            // component is added.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component => SelfAndDescendants().SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (!(component is null))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag);

        internal IEnumerable<GameObject> SelfAndDescendants() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.SelfAndDescendants()));

        /// <summary>Takes this object and its children out of the scene: an asset, as a prefab or a loaded model.</summary>
        internal GameObject MakeAsset()
        {
            foreach (var g in SelfAndDescendants())
            {
                Host.objects.Remove(g);
            }
            return this;
        }

        /// <summary>Copies the components with their field values, and the children, into the scene.</summary>
        internal GameObject Clone(Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = new GameObject(parent is null ? name + "(Clone)" : name) { layer = layer, tag = tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1))
            {
                clone.components.Add(component.CopyTo(clone));
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(position + (child.position - transform.position), child.rotation, clone.transform);
            }
            clone.transform.parent = parent;
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            // A shallow copy: lists, arrays and references to objects in the original's hierarchy
            // stay shared, unlike Unity's Instantiate, which copies serialized fields and points
            // such references at the clone.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>
    /// position is in the world; a child moves with its parent, whose rotation and scale are not
    /// applied.
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 worldPosition;
        Transform parentTransform;

        public Quaternion rotation { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                foreach (var g in gameObject.SelfAndDescendants())
                {
                    g.transform.worldPosition += delta;
                }
            }
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        internal Vector3 lossyScale => parentTransform is null ? localScale : Scale(localScale, parentTransform.lossyScale);

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;
        internal int addedFrame = Host.frame;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield; it goes on a step a frame from the next one.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            if (!coroutine.Step())
            {
                coroutines.Remove(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);

        /// <summary>Calls the message's method, whatever its access; an exception is logged, as Unity does.</summary>
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                // A Start declared as an IEnumerator only builds its iterator here and its body
                // never runs, unlike Unity, which runs it as a coroutine.
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal void StepCoroutines()
        {
            foreach (var coroutine in coroutines.Where(c => c.frame < Host.frame).ToList())
            {
                if (coroutines.Contains(coroutine) && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            copy.addedFrame = Host.frame;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal int frame;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        internal bool Step()
        {
            frame = Host.frame;
            // What the routine yields is never looked at, so every step resumes on the next frame,
            // where Unity waits on the yielded instruction, such as seconds or a nested coroutine.
            return routine.MoveNext();
        }
    }

    /// <summary>Resumes the coroutine on the next frame.</summary>
    public sealed class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => Host.pendingScene = name;
    }
}
