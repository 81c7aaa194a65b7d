/*
 * Waits until its slide has finished appearing, then plays the prompt animation. The first button
 * held on any controller switches to the main menu once.
 */
using Rewired;
using UnityEngine;

public class StartScreen : SlideSingleton<StartScreen> {
    [SerializeField] Animation pressAnyButton;

    bool canGoToMain;

    public StartScreen() { }

    void Start() { Slide.OnAfterFadeOut += ActivateInput; }

    void ActivateInput() { canGoToMain = true; pressAnyButton.Play(); }

    void Update() {
        if (!canGoToMain || !ReInput.controllers.GetAnyButton()) { return; }

        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<MainMenuScreen>.Slide);
        // Cleared after the switch so later frames with a button held do not request it again.
        canGoToMain = false;
    }
}
