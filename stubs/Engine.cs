// Stand-in for the Unity player's main loop: the host's side of the UnityEngine stand-in, which is
// not Unity API. The host builds a scene, calls Play, then drives the frames and the input. A
// frame runs Start, Update, the dispatcher's delayed messages, the tweens and the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame.</summary>
        public const float FrameTime = 1f / 32;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool playing;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wakeAt;
            public bool stopped;
        }

        /// <summary>Destroys every object and forgets the time, the messages and the tweens.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyTree();
            objects.Clear();
            routines.Clear();
            MessageDispatcher.Reset();
            DOTween.Reset();
            Time.time = 0;
            playing = false;
        }

        /// <summary>Loads the scene built so far: Awake and OnEnable for every active script.</summary>
        public static void Play()
        {
            playing = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.activeSelf) ChangeActive(go, true);
        }

        /// <summary>Runs the frames of this much game time, at least one.</summary>
        public static void Advance(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Ceiling(seconds / FrameTime)); i++) Frame();
        }

        /// <summary>A tap on an active object calls the Button on it or, as UI events bubble up, on
        /// its nearest parent that has one, when that Button is enabled.</summary>
        public static void Tap(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null && !t.gameObject.GetComponent<Button>()) t = t.parent;
            Button button = t.gameObject.GetComponent<Button>();
            if (go.activeInHierarchy && button && button.enabled) button.onClick.Invoke();
        }

        /// <summary>Press on an active object whose collider is enabled, drag the pointer to a
        /// point and let go there: OnMouseDown, OnMouseDrag and OnMouseUp on its enabled scripts.</summary>
        public static void Drag(GameObject go, Vector3 to)
        {
            BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
            if (!go.activeInHierarchy || !collider || !collider.enabled) return;
            Input.mousePosition = go.transform.position;
            Mouse(go, "OnMouseDown");
            Input.mousePosition = to;
            Mouse(go, "OnMouseDrag");
            Mouse(go, "OnMouseUp");
        }

        static void Mouse(GameObject go, string message)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                if (script.enabled) Send(script, message);
        }

        static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts)
                if (!script.started && Running(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (MonoBehaviour script in scripts) if (Running(script)) Send(script, "Update");
            MessageDispatcher.Update();
            DOTween.Update();
            foreach (Routine routine in routines.ToArray())
                if (!routine.stopped && routine.wakeAt <= Time.time) Resume(routine);
            routines.RemoveAll(routine => routine.stopped);
        }

        static bool Running(MonoBehaviour script)
        {
            return script && script.enabled && script.gameObject.activeInHierarchy;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            if (routine.steps.MoveNext() && !routine.stopped)
            {
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
            }
            else routine.stopped = true;
        }

        /// <summary>The object and its active children turned active or inactive: Awake the first
        /// time, OnEnable or OnDisable on enabled scripts, and an inactive object loses its
        /// coroutines.</summary>
        internal static void ChangeActive(GameObject go, bool active)
        {
            if (!playing) return;
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (script.enabled) Enable(script, active);
                else if (active) Awaken(script);
                if (!active) foreach (Routine routine in routines) if (routine.owner == script) routine.stopped = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ChangeActive(child.gameObject, active);
        }

        internal static void Enable(MonoBehaviour script, bool active)
        {
            if (!playing) return;
            if (active) Awaken(script);
            Send(script, active ? "OnEnable" : "OnDisable");
        }

        static void Awaken(MonoBehaviour script)
        {
            if (script.awoken) return;
            script.awoken = true;
            Send(script, "Awake");
        }

        /// <summary>Calls the script's own method of that name, private or not, if it has one.</summary>
        static void Send(MonoBehaviour script, string message)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method != null) ((Action)method.CreateDelegate(typeof(Action), script))();
        }
    }
}
