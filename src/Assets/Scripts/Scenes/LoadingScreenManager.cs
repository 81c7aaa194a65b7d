/*
 * Persistent full-screen covers for scene loads and the versus screen, each faded by a shared
 * coroutine. Every public fade exits at once if another fade is running, because all of them share
 * the isFading flag. "In" variants fade a cover to transparent and then deactivate it. "Out"
 * variants activate it, play the loading animation and fade it to opaque.
 */
using System.Collections;
using UnityEngine;

public class LoadingScreenManager : PersistentSingleton<LoadingScreenManager>
{
    [SerializeField] Animation loadingAnimation;
    [SerializeField] CanvasGroup vsScreen;
    [SerializeField] CanvasGroup loadingScreen;

    bool isFading;

    [SerializeField] float fadeInDuration = 2;
    [SerializeField] float fadeOutDuration = 2;

    public LoadingScreenManager() { }

    protected IEnumerator Fade(CanvasGroup group, float finalAlpha, float duration)
    {
        isFading = true;
        group.blocksRaycasts = true;
        // The speed is set so the fade takes `duration` seconds; for example, alpha 1 to 0 over 2
        // seconds moves 0.5 per second.
        float fadeSpeed = Mathf.Abs(group.alpha - finalAlpha) / duration;

        // If the alpha already matches the target, the loop is skipped and only the final
        // assignments run.
        while (!Mathf.Approximately(group.alpha, finalAlpha))
        {
            group.alpha = Mathf.MoveTowards(group.alpha, finalAlpha,
                fadeSpeed * Time.deltaTime);
            yield return null;
        }

        group.alpha = finalAlpha;
        isFading = false;
        // Raycasts are blocked only while fading, even when the cover ends fully opaque.
        group.blocksRaycasts = false;
    }

    public static IEnumerator FadeSceneIn()
    {
        if (Instance.isFading) { yield break; }
        yield return Instance.StartCoroutine(Instance.Fade(Instance.loadingScreen, 0f, Instance.fadeInDuration));
        Instance.loadingScreen.gameObject.SetActive(false);
    }

    public static IEnumerator FadeSceneOut()
    {
        if (Instance.isFading) { yield break; }
        Instance.loadingScreen.gameObject.SetActive(true);
        Instance.loadingAnimation.Play();
        yield return Instance.StartCoroutine(Instance.Fade(Instance.loadingScreen, 1f, Instance.fadeOutDuration));
    }

    public static IEnumerator FadeVSScreenIn()
    {
        if (Instance.isFading) { yield break; }
        yield return Instance.StartCoroutine(Instance.Fade(Instance.vsScreen, 0f, Instance.fadeInDuration));
        Instance.vsScreen.gameObject.SetActive(false);
    }

    public static IEnumerator FadeVSScreenOut()
    {
        if (Instance.isFading) { yield break; }
        Instance.vsScreen.gameObject.SetActive(true);
        Instance.loadingAnimation.Play();
        yield return Instance.StartCoroutine(Instance.Fade(Instance.vsScreen, 1f, Instance.fadeOutDuration));
    }
}
