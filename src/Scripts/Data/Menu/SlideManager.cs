/*
 * Runs menu navigation as a stack of slides, with the slide on screen on top, and runs each
 * transition as a coroutine on this persistent object. Forward switches push, GoBack pops, and the
 * main-menu, level and pause paths clear the history and load or unload scenes through
 * LevelsManager. The shared isSwitching flag makes a transition that starts while another is
 * running end at once. Where a path fades slides, the slide being left gets FadeIn and the slide
 * being shown gets FadeOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlideManager : PersistentSingleton<SlideManager> {
    private Stack<Slide> navigation = new Stack<Slide>();
    private bool isSwitching;

    public Slide PeekLast {
        get { return navigation.Count > 0 ? navigation.Peek() : null; }
    }

    public Slide PeekBeforeLast {
        // Stack.ToArray lists from the top down, so after pushing A, B, C it gives [C, B, A], and
        // index 1 is B.
        get { return navigation.Count > 1 ? navigation.ToArray()[1] : null; }
    }

    /// <summary>
    /// Reading this removes the top entry.
    /// </summary>
    public Slide PopLast {
        get { return navigation.Count > 0 ? navigation.Pop() : null; }
    }

    public void ClearHistory() {
        navigation.Clear();
    }

    /// <summary>
    /// Pushes in argument order, so the last slide given becomes PeekLast.
    /// </summary>
    public void SetCustomHistroy(params Slide[] history) {
        navigation.Clear();

        foreach (var slide in history) {
            navigation.Push(slide);
        }
    }

    public void GoBack() {
        // With at most one entry, the pop leaves nothing, so the main menu slide is the fallback
        // target.
        if (navigation.Count <= 1) {
            StartCoroutine(_SwitchBackward(SlideSingleton<MainMenuScreen>.Slide));
        } else {
            StartCoroutine(_SwitchBackward(null));
        }
    }

    public void Switch(Slide to) {
        if (!to) {
            return;
        }

        StartCoroutine(SwitchRoutine(to));
    }

    /// <summary>
    /// Unlike Switch, callers can yield on this to wait until the new slide is shown and pushed.
    /// </summary>
    public IEnumerator SwitchRoutine(Slide to) {
        if (!to) {
            yield break;
        }

        yield return _SwitchForward(to);
    }

    private IEnumerator _SwitchForward(Slide to) {
        if (isSwitching) {
            yield break;
        }

        var from = PeekLast;

        if (from && from == to) {
            yield break;
        }

        isSwitching = true;

        if (from) {
            // Not awaited, so the old slide fades at the same time as the new one.
            StartCoroutine(from.FadeIn());
        }

        yield return StartCoroutine(to.FadeOut());

        // Pushed only after the fade, so PeekLast still returns the old slide while the fade runs.
        navigation.Push(to);
        isSwitching = false;
    }

    private IEnumerator _SwitchBackward(Slide defaultSlide) {
        if (isSwitching) {
            yield break;
        }

        var from = PopLast;
        var to = PeekLast;

        isSwitching = true;

        if (from) {
            StartCoroutine(from.FadeIn());
        }

        // A fallback slide is shown without being pushed, so the history stays empty.
        to = to ? to : defaultSlide;

        yield return StartCoroutine(to.FadeOut());
        isSwitching = false;
    }

    public void SwitchMainMenu<T>() where T : SlideSingleton<T> {
        StartCoroutine(_SwitchMainMenu<T>());
    }

    public IEnumerator _SwitchMainMenu<T>() where T : SlideSingleton<T> {
        if (isSwitching) {
            yield break;
        }

        isSwitching = true;
        var from = PopLast;

        if (from) {
            StartCoroutine(from.FadeIn());
        }

        yield return PersistentSingleton<LevelsManager>.Instance.LoadMainMenu();

        // Read after the load, since Slide dereferences the instance that T sets in Awake.
        var slideTo = SlideSingleton<T>.Slide;
        yield return StartCoroutine(slideTo.FadeOut());
        navigation.Clear();

        navigation.Push(slideTo);
        isSwitching = false;
    }

    public void SwitchLevel(string levelName) {
        StartCoroutine(_SwitchLevel(levelName));
    }

    public IEnumerator _SwitchLevel(string levelName) {
        if (isSwitching) {
            yield break;
        }

        isSwitching = true;
        var from = PopLast;

        if (from) {
            // Here the old slide's fade is awaited before any scene changes.
            yield return StartCoroutine(from.FadeIn());
        }

        // An already loaded level is unloaded first, so LoadMatch loads it again.
        if (PersistentSingleton<LevelsManager>.Instance.IsSceneLoaded(levelName)) {
            yield return StartCoroutine(PersistentSingleton<LevelsManager>.Instance.UnloadScenes(new[] { levelName }));
        }

        yield return PersistentSingleton<LevelsManager>.Instance.LoadMatch(levelName);
        // Nothing is pushed, so during a match the history is empty.
        navigation.Clear();

        isSwitching = false;
    }

    public IEnumerator SwitchPauseMenu() {
        yield return StartCoroutine(_SwitchPauseMenu());
    }

    public IEnumerator ExitPauseMenu() {
        yield return StartCoroutine(_ExitPauseMenu());
    }

    public IEnumerator _SwitchPauseMenu() {
        if (isSwitching) {
            yield break;
        }

        isSwitching = true;
        navigation.Clear();

        yield return PersistentSingleton<LevelsManager>.Instance.LoadPause();

        var to = SlideSingleton<PauseMenuScreen>.Slide;
        yield return StartCoroutine(to.FadeOut());

        navigation.Push(to);
        isSwitching = false;
    }

    public IEnumerator _ExitPauseMenu() {
        if (isSwitching) {
            yield break;
        }

        isSwitching = true;
        navigation.Clear();

        // The pause slide finishes fading before its scene is unloaded.
        yield return StartCoroutine(SlideSingleton<PauseMenuScreen>.Slide.FadeIn());
        yield return PersistentSingleton<LevelsManager>.Instance.UnloadPause();

        isSwitching = false;
    }
}
