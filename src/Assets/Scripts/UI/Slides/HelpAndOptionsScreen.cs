/*
 * Any Rewired player's UICancel press sends the slide manager back, but only while back is set.
 * The slide's after-fade-out event sets it and its before-fade-in event clears it.
 */
using Rewired;
using UnityEngine;

[RequireComponent(typeof(Slide))]
public class HelpAndOptionsScreen : SlideSingleton<HelpAndOptionsScreen>
{
    bool back;

    public HelpAndOptionsScreen() { }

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

    public void ReturnToPreviousScreen() { PersistentSingleton<SlideManager>.Instance.GoBack(); }

    void Update()
    {
        if (!back) { return; }

        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("UICancel")) { ReturnToPreviousScreen(); } }
    }
}
