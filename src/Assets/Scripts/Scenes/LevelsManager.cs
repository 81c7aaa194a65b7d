/*
 * Loads scenes behind fades and handles the pause overlay. The main menu and matches replace the
 * loaded scenes by a Single load between a fade-out and a fade-in. The pause scene is loaded and
 * unloaded additively on top. Each method returns an iterator that the caller must run as a
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsManager : PersistentSingleton<LevelsManager>
{
    [SerializeField] string mainMenuScene = "MainMenu";
    [SerializeField] string pauseScene = "Pause";

    public LevelsManager() { }

    public void ExitGame() { Application.Quit(); }

    public bool IsSceneLoaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }

    public IEnumerator UnloadScenes(string[] scenes)
    {
        foreach (string scene in scenes) { yield return SceneManager.UnloadSceneAsync(scene); }
    }

    public IEnumerator LoadMainMenu()
    { return LoadBehind(LoadingScreenManager.FadeSceneOut(), mainMenuScene, LoadingScreenManager.FadeSceneIn()); }

    public IEnumerator LoadMatch(string level)
    { return LoadBehind(LoadingScreenManager.FadeVSScreenOut(), level, LoadingScreenManager.FadeVSScreenIn()); }

    public IEnumerator LoadPause() { yield return SceneManager.LoadSceneAsync(pauseScene, LoadSceneMode.Additive); }

    public IEnumerator UnloadPause() { yield return SceneManager.UnloadSceneAsync(pauseScene); }

    /// <summary>
    /// The three steps run in order, each waiting for the one before. The fades run as coroutines
    /// owned by this object, which DontDestroyOnLoad keeps through the Single load.
    /// </summary>
    IEnumerator LoadBehind(IEnumerator fadeOut, string scene, IEnumerator fadeIn)
    {
        yield return StartCoroutine(fadeOut);
        yield return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
        yield return StartCoroutine(fadeIn);
    }
}
