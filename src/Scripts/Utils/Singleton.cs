/*
 * Gives one shared instance per T. CheckInstance, run from Awake, stores the first component and
 * destroys the whole GameObject of any other. Instance is null before that Awake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get { return instance; }
    }

    protected virtual void Awake() {
        CheckInstance();
    }

    protected bool CheckInstance() {
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return false;
        }
        instance = this as T;
        return true;
    }
}
