// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and the frame loop that
// the host program drives in simulated time. Not the engine; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; the frames resume it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The engine's part that the host program drives: scenes registered by name, frames in
    /// simulated time and key presses.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal double resumeAt;
            internal int afterFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string pendingScene;
        static int frame;

        /// <summary>Simulated seconds since the program started.</summary>
        public static double time { get; private set; }

        public static string sceneName { get; private set; }

        public static bool quitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Destroys the scene's objects (their coroutines stop; static fields stay), then builds the
        /// named scene and runs Awake on every component in the order they were made.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            sceneName = name;
            scenes[name]();
            WakeNew();
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>
        /// One frame: Start and Update on every enabled behaviour of an active object, then the
        /// coroutines that are due; a level asked for during the frame loads at its end.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
                Call(b, "Update", null);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && r.afterFrame < frame && time >= r.resumeAt) Step(r);
            }
            keysDown.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static bool waking;

        /// <summary>Runs Awake once on each behaviour made since the last wake, in the order they were made.</summary>
        internal static void WakeNew()
        {
            if (waking) return;
            waking = true;
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.awoken) continue;
                b.awoken = true;
                Call(b, "Awake", null);
            }
            waking = false;
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.owner) return;
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = time + (wait == null ? 0 : wait.seconds);
            r.afterFrame = frame;
            routines.Add(r);
        }

        /// <summary>Calls a method, public or private, as the engine does; an exception is logged.</summary>
        internal static void Call(Component target, string methodName, object value)
        {
            Type[] types = value == null ? Type.EmptyTypes : new Type[] { value.GetType() };
            string key = target.GetType().FullName + "." + methodName + "(" + (value == null ? "" : types[0].Name) + ")";
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(target, value == null ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
    }
}
