/*
 * A slide for choosing Survival difficulty: each of the three buttons applies its difficulty to
 * GameData, then switches to character select. Cancel from any player goes back through
 * SlideManager while the slide is fully shown.
 */
using Rewired;
using UnityEngine;

public class SurvivalScreen : SlideSingleton<SurvivalScreen>
{
    bool back;

    void Start()
    {
        // Cancel input is opened after the slide has fully appeared and closed as soon as it
        // starts to hide.
        Slide.OnAfterFadeOut += () => { back = true; };
        Slide.OnBeforeFadeIn += () => { back = false; };
    }


    void OnDestroy()
    {
        Slide.OnAfterFadeOut = null;
        Slide.OnBeforeFadeIn = null;
    }

    public void EasyMode()
    {
        // The difficulty is written before the switch, so character select and the match read the
        // chosen setting.
        PersistentSingleton<GameData>.Instance.SetEasySurvivalMode();
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<CharacterSelectScreen>.Slide);
    }

    public void MediumMode()
    {
        PersistentSingleton<GameData>.Instance.SetMediumSurvivalMode();
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<CharacterSelectScreen>.Slide);
    }
    
    public void HardMode()
    {
        PersistentSingleton<GameData>.Instance.SetHardSurvivalMode();
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<CharacterSelectScreen>.Slide);
    }

    public void ReturnToPreviousScreen() { PersistentSingleton<SlideManager>.Instance.GoBack(); }

    void Update()
    {
        // While the slide is animating or hidden, cancel presses are ignored.
        if (!back) { return; }

        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("UICancel")) { ReturnToPreviousScreen(); } }
    }
}
