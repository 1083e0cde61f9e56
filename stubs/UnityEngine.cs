// Stand-in for the Unity engine's scripting API (UnityEngine), not Unity itself: only the members
// that src/, the example and the other stand-ins call. It draws nothing. Objects follow Unity's
// documented life cycle: Awake once, when first active; OnEnable and OnDisable as an object turns
// active or inactive; Start before the first frame; Destroy takes the children too. Engine.cs
// holds the host's side: the frames and the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>False for null and for a destroyed object, as in Unity.</summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static void Destroy(Object o)
        {
            GameObject go = o as GameObject;
            if (go) go.DestroyTree();
        }

        /// <summary>A copy of a GameObject with its components and children, at the root.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = ((GameObject)(object)original).CopyTree();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            if (copy.activeSelf) Engine.ChangeActive(copy, true);
            return (T)(object)copy;
        }

        /// <summary>The objects of type T on active GameObjects, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            IEnumerable<GameObject> active = Engine.objects.Where(go => go.activeInHierarchy);
            return active.OfType<T>().Concat(active.SelectMany(go => go.components.OfType<T>())).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>The first active object with this name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ChangeActive(this, value);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Depth first: this object, then its children.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>On an active object of a running scene, Awake and OnEnable run at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null && activeInHierarchy) Engine.Enable(script, true);
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject CopyTree()
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
                if (!(c is Transform)) copy.Attach(c.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree().transform.parent = copy.transform;
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            if (activeInHierarchy) Engine.ChangeActive(this, false);
            transform.parent = null;
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        /// <summary>A component's name is its GameObject's.</summary>
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour script = this as MonoBehaviour;
                if (script != null && gameObject.activeInHierarchy) Engine.Enable(script, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs to the first yield now; the rest as game time passes. Deactivating the
        /// object stops it.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }

        public static void print(object message) { Debug.Log(message); }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    /// <summary>Positions are kept relative to the parent, so children move with it; rotation and
    /// the parent's scale are not modelled.</summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting it keeps the world position, as Unity's parent does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        /// <summary>The direct child with this name.</summary>
        public Transform FindChild(string name) { return children.Find(child => child.name == name); }
    }

    public sealed class LineRenderer : Component
    {
        Vector3[] points = new Vector3[2];

        public Color32 startColor { get; private set; }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetColors(Color32 start, Color32 end) { startColor = start; }

        internal override Component Copy()
        {
            LineRenderer copy = (LineRenderer)base.Copy();
            copy.points = (Vector3[])points.Clone();
            return copy;
        }
    }

    public sealed class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
    }

    /// <summary>A blank placeholder: it has a name and nothing to draw.</summary>
    public sealed class Sprite : Object { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int seed { set { generator = new System.Random(value); } }

        /// <summary>min included, max excluded.</summary>
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>The pointer, which the host moves.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    /// <summary>The stand-in's screen is the world plane, so a screen point is a world point.</summary>
    public sealed class Camera
    {
        public static Camera main { get; } = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}
