// Stand-in for the Unity engine (not to be had here): objects with Unity's null rule, components and
// the player loop with its coroutines. Only what the game's scripts and the host call.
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

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object o)
        {
            // Only a GameObject passes the cast here, and destruction with OnDestroy happens at
            // once. Unity also removes a lone component, and destroys at the end of the frame.
            var root = ((GameObject)o).transform;
            Engine.Destroy(Engine.objects.Where(g => g.transform.IsChildOf(root)));
        }

        /// <summary>
        /// A Component throws on the cast here, unlike Unity, which keeps that component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).scene = Engine.Kept; }

        public static T FindObjectOfType<T>() where T : Object
        { return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault(); }

        // The host holds prefabs as inactive objects; a copy is active, as an instantiated asset is.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.SetParent(parent);
            clone.transform.position = parent.position;
            foreach (var component in original.components.Skip(1))
            {
                // AddComponent runs Awake before the fields below are copied, so a clone's Awake
                // sees default values. In Unity it sees the copied ones, and Unity also clones
                // child objects, which this stub does not.
                var copy = clone.AddComponent(component.GetType());
                for (var t = component.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                { foreach (var field in t.GetFields(Engine.Declared)) { field.SetValue(copy, field.GetValue(component)); } }
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene = Engine.loading;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives non-UI objects a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            { if (!components.Any(required.type.IsInstanceOfType)) { AddComponent(required.type); } }

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Serialize(component);
            // Awake runs even on an inactive object, unlike Unity, which waits until the object
            // becomes active.
            Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 position { get; set; }
        /// <summary>
        /// This is always (1, 0) and ignores rotation, unlike Unity.
        /// </summary>
        public Vector3 right { get { return new Vector3(1, 0); } }
        public Transform root { get { return parent ? parent.root : this; } }
        /// <summary>
        /// worldPositionStays is ignored, and position is stored per object, so children do not
        /// move with their parent as they do in Unity.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true) { this.parent = parent; }
        public bool IsChildOf(Transform other) { return this == other || (parent && parent.IsChildOf(other)); }
    }

    public class RectTransform : Transform { public Vector2 anchoredPosition { get; set; } }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        int frame;
        float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        // Never sooner than the next frame; a destroyed owner's coroutine stops at its next step.
        internal bool Ready
        {
            get
            {
                var nested = wait as Coroutine;
                return !owner || (Time.frameCount > frame && Time.time >= until && (nested == null || nested.done));
            }
        }

        internal void Step()
        {
            // Deactivating the owner's object does not stop its coroutines here, as it does in
            // Unity.
            if (!owner || !routine.MoveNext()) { done = true; return; }
            wait = routine.Current;
            frame = Time.frameCount;
            until = wait is WaitForSeconds delay ? Time.time + delay.seconds : 0;
            if (wait is IEnumerator nested) { wait = owner.StartCoroutine(nested); }
        }
    }

    /// <summary>The player's part, for the host: runs frames and clears the world.</summary>
    public static class Engine
    {
        internal const string Kept = "DontDestroyOnLoad";
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static string loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }
        public static int Running { get { return coroutines.Count; } }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            foreach (var component in Live())
            {
                if (component.started || !component || !component.gameObject.activeInHierarchy) { continue; }
                component.started = true;
                if (Call(component, "Start") is IEnumerator start) { ((MonoBehaviour)component).StartCoroutine(start); }
            }

            foreach (var component in Live())
            { if (component.started && component && component.gameObject.activeInHierarchy) { Call(component, "Update"); } }

            foreach (var coroutine in coroutines.ToArray()) { if (!coroutine.done && coroutine.Ready) { coroutine.Step(); } }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        public static void Reset()
        {
            Destroy(objects);
            coroutines.Clear();
            SceneManagement.SceneManager.loaded.Clear();
            Time.time = Time.deltaTime = Time.frameCount = 0;
        }

        static List<Component> Live() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList(); }

        // Every OnDestroy runs before any of the objects counts as destroyed.
        internal static void Destroy(IEnumerable<GameObject> doomed)
        {
            var list = doomed.ToList();
            foreach (var component in list.SelectMany(g => g.components).ToList()) { Call(component, "OnDestroy"); }
            foreach (var g in list)
            {
                g.destroyed = true;
                g.components.ForEach(component => component.destroyed = true);
                objects.Remove(g);
            }
        }

        // Unity gives serialized arrays and strings empty values, never null.
        internal static void Serialize(Component component)
        {
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(Declared))
                {
                    if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(component) != null) { continue; }
                    if (field.FieldType == typeof(string)) { field.SetValue(component, ""); }
                    else if (field.FieldType.IsArray) { field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0)); }
                }
            }
        }

        // A message is found by name on the class or any base class, whatever its access.
        internal static object Call(Component component, string message)
        {
            var type = component.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, message), out method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType) { method = t.GetMethod(message, Declared, null, Type.EmptyTypes, null); }
                methods[(type, message)] = method;
            }
            return method == null ? null : method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
