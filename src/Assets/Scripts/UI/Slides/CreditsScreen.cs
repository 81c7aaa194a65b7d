/*
 * A credits slide whose scroll animation restarts from the bottom each time the slide appears.
 * Cancel from any player returns through SlideManager once the slide is fully shown.
 */
using Rewired;
using UnityEngine;

[RequireComponent(typeof(Slide))]
public class CreditsScreen : SlideSingleton<CreditsScreen>
{
    [SerializeField] Animation creditsScroll;

    bool back;

    void Start()
    {
        // Vector2.up * -650 is (0, -650), so both x and y of the scroll are reset before the slide
        // comes in.
        Slide.OnBeforeFadeOut += () => { creditsScroll.GetComponent<RectTransform>().anchoredPosition = Vector2.up * -650; creditsScroll.Stop(); };
        Slide.OnAfterFadeOut += () => { back = true; creditsScroll.Play(); };
        Slide.OnBeforeFadeIn += () => { back = false; };
        Slide.OnAfterFadeIn += () => { creditsScroll.Stop(); };
    }

    void OnDestroy()
    {
        Slide.OnBeforeFadeIn = null;
        Slide.OnBeforeFadeOut = null;
        Slide.OnAfterFadeOut = null;
        Slide.OnAfterFadeIn = null;
    }

    public void ReturnToPreviousScreen() { PersistentSingleton<SlideManager>.Instance.GoBack(); }

    void Update()
    {
        if (!back) { return; }

        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("UICancel")) { ReturnToPreviousScreen(); } }
    }
}
