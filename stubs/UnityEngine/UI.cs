// Stand-in for Unity's UI, event system, events and scene manager (not to be had here): only the
// members that the game's scripts and the host call. A scene is what the host registered under its name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { if (calls != null) { calls(); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ICancelHandler { }

    public class EventTrigger : MonoBehaviour
    {
        public readonly UnityEvent onSelect = new UnityEvent();
        public virtual void OnSelect(BaseEventData eventData) { onSelect.Invoke(); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Empty here; in Unity it makes this the event system's selected object.
        /// </summary>
        public void Select() { }
        public virtual void OnSelect(BaseEventData eventData) { }
    }

    public class Button : Selectable { public UnityEvent onClick { get; } = new UnityEvent(); }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Text : MonoBehaviour { public string text { get; set; } = ""; }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene { public bool isLoaded { get; internal set; } }

    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>For the host: the loaded scenes, and what makes a scene's objects.</summary>
        public static IReadOnlyList<string> Loaded { get { return loaded; } }
        public static void Register(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Builds the scene before returning, unlike Unity, which loads over later frames. An
        /// unregistered name throws KeyNotFoundException.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.Destroy(Engine.objects.Where(g => g.transform.root.gameObject.scene != Engine.Kept));
                loaded.Clear();
            }
            Engine.loading = name;
            scenes[name]();
            Engine.loading = null;
            loaded.Add(name);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            Engine.Destroy(Engine.objects.Where(g => g.transform.root.gameObject.scene == name));
            loaded.Remove(name);
            return new AsyncOperation();
        }

        public static Scene GetSceneByName(string name) { return new Scene { isLoaded = loaded.Contains(name) }; }
    }
}
