/*
 * A slide for choosing a Strike variant: each button configures GameData and then moves on to
 * character select. Cancel from any player goes back through SlideManager while the slide is fully
 * shown.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class StrikeScreen : SlideSingleton<StrikeScreen>
{
    bool back;

    void Start()
    {
        Slide.OnAfterFadeOut += () => { back = true; };
        Slide.OnBeforeFadeIn += () => { back = false; };
    }

    void OnDestroy()
    {
        Slide.OnAfterFadeOut = null;
        Slide.OnBeforeFadeIn = null;
    }

    public void GloryMode()
    {
        // GameData is configured before the switch, so it is already set when the character select
        // slide starts appearing. Mode is not set here, and CharacterSelectScreen uses Mode to
        // choose its back target.
        PersistentSingleton<GameData>.Instance.SetStrikeForGloryMode();
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<CharacterSelectScreen>.Slide);
    }

    public void FunMode()
    {
        PersistentSingleton<GameData>.Instance.SetStrikeForFunMode();
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<CharacterSelectScreen>.Slide);
    }

    public void ReturnToPreviousScreen() { PersistentSingleton<SlideManager>.Instance.GoBack(); }

    void Update()
    {
        // `back` is true only between this slide finishing its appearance and starting to hide.
        if (!back) { return; }

        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("UICancel")) { ReturnToPreviousScreen(); } }
    }
}
