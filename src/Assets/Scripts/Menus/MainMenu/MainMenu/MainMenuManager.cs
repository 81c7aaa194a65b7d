/*
 * On start, waits for SlideManager's coroutine that switches to the start screen.
 */
using System.Collections;
using UnityEngine;

public class MainMenuManager : Singleton<MainMenuManager> {

    public MainMenuManager () { }

    IEnumerator Start() { yield return StartCoroutine(PersistentSingleton<SlideManager>.Instance.SwitchRoutine(SlideSingleton<StartScreen>.Slide)); }
}
