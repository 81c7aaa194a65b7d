/*
 * Keeps the registered instance through scene loads; a duplicate is destroyed.
 */
using UnityEngine;

public class PersistentSingleton<T> : Singleton<T> where T : MonoBehaviour {
    protected override void Awake() {
        if (CheckInstance()) {
            DontDestroyOnLoad(gameObject);
        }
    }
}
