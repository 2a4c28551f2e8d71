// Stand-in for the Unity player loop: the host registers scene builders and runs frames; each frame
// first does a scene load asked for in the last frame or between frames (as in Unity, before the next
// frame's physics), then takes input, runs Awake/Start of new behaviours, physics, Update, coroutines
// and destroys (Start before physics, as in Unity, so no contact reaches a behaviour before its Start).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Action> later = new List<Action>();
        internal static int frameCount;
        internal static string pendingScene;

        /// <summary>Every log line (Debug.Log, print, the plug-ins) goes here as it happens.</summary>
        public static Action<string> Output = line => { };

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Takes an object the host built out of the scene: a prefab, only ever instantiated.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            roots.Remove(prefab);
            return prefab;
        }

        /// <summary>Clears the world (objects, clock, input, sign-in, volume) and loads the scene.</summary>
        public static void Start(string scene)
        {
            kept.Clear();
            destroys.Clear();
            later.Clear();
            Physics2D.touching.Clear();
            frameCount = 0;
            pendingScene = null;
            QuitRequested = false;
            Time.time = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.keysUp = new KeyCode[0];
            Social.Active = null;
            AudioListener.volume = 1;
            Load(scene);
        }

        /// <summary>One frame of the given length with this frame's touches and released keys.</summary>
        public static void Frame(float seconds, Touch[] touches, KeyCode[] keysUp)
        {
            if (pendingScene != null) Load(pendingScene);
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.touches = touches;
            Input.keysUp = keysUp;
            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action action in due) Call(() => { action(); return true; }, false);
            List<MonoBehaviour> live = Behaviours().ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.awoken))
                Wake(behaviour);
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started && b.enabled))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.deltaTime > 0) Physics2D.Step();
            foreach (MonoBehaviour behaviour in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
                Send(behaviour, "Update");
            foreach (MonoBehaviour behaviour in SceneObjects().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.routines.Clear();
                    continue;
                }
                foreach (Routine routine in behaviour.routines.ToArray())
                    if (!routine.stopped && routine.frame != frameCount && Time.time >= routine.resumeAt)
                        behaviour.Step(routine);
            }

            foreach (GameObject gone in destroys.ToArray())
            {
                if (gone.transform.parent == null) roots.Remove(gone);
                else gone.transform.parent.children.Remove(gone.transform);
                MarkDestroyed(gone);
            }
            destroys.Clear();
        }

        internal static void Later(Action action) => later.Add(action);

        internal static void Log(string line) => Output(line);

        /// <summary>Every object in the scene, parents before children, inactive ones included.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject next = stack.Pop();
                yield return next;
                for (int i = next.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(next.transform.children[i].gameObject);
            }
        }

        /// <summary>The active root objects of the scene.</summary>
        public static IEnumerable<GameObject> Roots => roots.Where(o => o.activeSelf);

        static IEnumerable<MonoBehaviour> Behaviours() =>
            SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>();

        static void Load(string scene)
        {
            pendingScene = null;
            foreach (GameObject gone in roots.Where(o => !kept.Contains(o)).ToList())
            {
                roots.Remove(gone);
                MarkDestroyed(gone);
            }
            builders[scene]();
            foreach (GameObject root in roots.ToList()) Wake(root);
        }

        internal static void Wake(GameObject root)
        {
            foreach (MonoBehaviour behaviour in root.activeInHierarchy ? Behaviours().Where(b => b.transform.root == root.transform && !b.awoken).ToList() : new List<MonoBehaviour>())
                Wake(behaviour);
        }

        static void Wake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        static void MarkDestroyed(GameObject gone)
        {
            gone.destroyed = true;
            foreach (Component component in gone.components) component.destroyed = true;
            foreach (Transform child in gone.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Calls the behaviour's method of that name, if it has one, as Unity's messages do.</summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Call(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args), null);
        }

        /// <summary>Runs script code; as in Unity, an exception is logged and the frame goes on.</summary>
        internal static T Call<T>(Func<T> code, T failed)
        {
            try
            {
                return code();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Log("Exception: " + inner);
                return failed;
            }
        }
    }
}
