/*
 * Shows the stage list for the chosen match. The hovered stage's name goes into a text label, and
 * selecting one stores its index in GameData, resets round results and switches SlideManager to
 * that level. Cancel input from any player is read only while the slide is fully shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class StageSelectScreen : SlideSingleton<StageSelectScreen>
{
    [SerializeField] Button firstHovered;
    [SerializeField] Text stageName;

    bool back;

    public StageSelectScreen() { }
    

    public void HoverLevel(string level) { stageName.text = level; }

    public void SelectLevel(string level)
    {
        // GetLevelIndexByName reports an unknown name as -1, and that is ignored with no change to
        // GameData.
        int levelIndex = PersistentSingleton<GameData>.Instance.GetLevelIndexByName(level);

        if (levelIndex == -1) { return; }

        PersistentSingleton<GameData>.Instance.SelectedLevel = levelIndex;
        LoadLevel();
    }

    void LoadLevel()
    {
        // Round results are reset before the level switch starts.
        PersistentSingleton<GameData>.Instance.InitRoundsResult();
        PersistentSingleton<SlideManager>.Instance.SwitchLevel(PersistentSingleton<GameData>.Instance.GetSelectedLevel());
    }

    void Start()
    {
        Slide.OnAfterFadeOut += () => { back = true; };
        Slide.OnBeforeFadeIn += () => { back = false; };
        // Raises the select event on the first button's EventTrigger, so the label shows a stage
        // name before any navigation.
        firstHovered.GetComponent<EventTrigger>().OnSelect(null);
    }

    void OnDestroy()
    {
        Slide.OnAfterFadeOut = null;
        Slide.OnBeforeFadeIn = null;
    }

    void Update()
    {
        if (!back) { return; }

        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("UICancel")) { ReturnToPreviousScreen(); } }
    }

    public void ReturnToPreviousScreen()
    {
        Slide lastScreen = PersistentSingleton<SlideManager>.Instance.PeekBeforeLast;

        if (lastScreen)
        {
            PersistentSingleton<SlideManager>.Instance.GoBack();
            return;
        }

        // The fallback history always passes through the Strike screen, whatever the match mode.
        Slide[] newHistory = {
            SlideSingleton<MainMenuScreen>.Slide,
            SlideSingleton<StrikeScreen>.Slide,
            SlideSingleton<CharacterSelectScreen>.Slide,
            SlideSingleton<StageSelectScreen>.Slide
        };

        PersistentSingleton<SlideManager>.Instance.SetCustomHistroy(newHistory);
        PersistentSingleton<SlideManager>.Instance.GoBack();
    }

}
