/*
 * Per-type singleton for a slide object that keeps a static, lazily cached reference to its Slide
 * component; each closed T has its own statics.
 */
using UnityEngine;

[RequireComponent(typeof(Slide))]
public class SlideSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;
    private static Slide slide = null;

    public static Slide Slide {
        get {
            // Fetches the component again when the cached one is null or destroyed.
            if (!slide) {
                slide = instance.gameObject.GetComponent<Slide>();
            }

            return slide;
        }
    }

    public static T Instance {
        get { return instance; }
    }

    void Awake() {
        CheckInstance();
    }

    protected bool CheckInstance() {
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return false;
        }
        instance = FindObjectOfType<T>();
        return true;
    }
}
