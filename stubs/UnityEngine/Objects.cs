// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): the scene tree, components, Instantiate/Destroy and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the original's whole object tree into the scene as "Name(Clone)".</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            GameObject copy = CloneTree(source, map, made);
            foreach (Component component in made)
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object inside))
                            field.SetValue(component, inside);
            copy.name = source.name + "(Clone)";
            // The copy is always made active here, even when the original is inactive; Unity keeps
            // the original's active state.
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.roots.Add(copy);
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> made)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // a list or array field ends up shared by original and copy. Unity copies only
                // serialized fields and gives the copy its own arrays.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.OnCloned();
                copy.components.Add(clone);
                map[component] = clone;
                made.Add(clone);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, made);
                childCopy.transform.parent = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>The game object and its children leave the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroys.Add((GameObject)obj);

        /// <summary>The game object's root stays when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add(((GameObject)target).transform.root.gameObject);

        public static Object FindObjectOfType(Type type)
        {
            return Engine.SceneObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Nothing runs on the new component here; Unity calls Awake and OnEnable at once when
            // the object is active.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>The first active object in the scene with that name.</summary>
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        internal override void OnCloned()
        {
            awoken = started = false;
            routines = new List<Routine>();
        }

        public static void print(object message) => Debug.Log(message);

        /// <summary>Starts the named coroutine method; StopCoroutine can stop it by that name.</summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Run(new Routine { name = methodName, body = (IEnumerator)method.Invoke(this, null) });
        }

        public void StartCoroutine(IEnumerator routine) => Run(new Routine { body = routine });

        public void StopCoroutine(string methodName)
        {
            foreach (Routine routine in routines.Where(r => r.name == methodName))
                routine.stopped = true;
            routines.RemoveAll(r => r.stopped);
        }

        void Run(Routine routine)
        {
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>Runs the routine up to its next yield; a routine that stopped itself ends there.</summary>
        internal void Step(Routine routine)
        {
            routine.frame = Engine.frameCount;
            bool more = Engine.Call(() => routine.body.MoveNext(), false);
            if (!more || routine.stopped)
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    internal sealed class Routine
    {
        public string name;
        public IEnumerator body;
        public bool stopped;
        public int frame;
        public float resumeAt;
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        /// <summary>World position: the parent's position plus the local offset.</summary>
        public Vector3 position
        {
            // Parents' rotation and scale are ignored here, and rotation is not combined with the
            // parent's. In Unity a child's offset is rotated and scaled by its parents.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;
        public Transform root => parent == null ? this : parent.root;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches only direct children by exact name; Unity's Find also takes a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent == null) Engine.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            if (newParent == null) Engine.roots.Add(gameObject);
            else newParent.children.Add(this);
            position = world;
        }
    }
}
