/*
 * A menu slide that opens the credits slide. Cancel from any player goes back through
 * SlideManager, but only while the slide is fully shown.
 */
using Rewired;
using UnityEngine;

[RequireComponent(typeof(Slide))]
public class RecRoomScreen : SlideSingleton<RecRoomScreen>
{
    bool back;

    void Start()
    {
        // After the slide finishes appearing, cancel input is accepted; it is refused again as
        // soon as it starts hiding.
        Slide.OnAfterFadeOut += () => { back = true; };
        Slide.OnBeforeFadeIn += () => { back = false; };
    }

    void OnDestroy()
    {
        Slide.OnAfterFadeOut = null;
        Slide.OnBeforeFadeIn = null;
    }

    public void Library() { }
    public void Artwork() { }
    public void Videos() { }

    public void Credits() { PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<CreditsScreen>.Slide); }

    public void ReturnToPreviousScreen() { PersistentSingleton<SlideManager>.Instance.GoBack(); }

    void Update()
    {
        if (!back) { return; }

        // Every player is checked, so two cancels in one frame each call ReturnToPreviousScreen.
        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("UICancel")) { ReturnToPreviousScreen(); } }
    }
}
