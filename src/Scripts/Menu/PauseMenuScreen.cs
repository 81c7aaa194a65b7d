/*
 * Pause-menu actions that resume, restart or leave the match through MatchManager, GameData and
 * SlideManager, plus a cancel button that resumes play.
 */
using UnityEngine;
using Rewired;

public class PauseMenuScreen : SlideSingleton<PauseMenuScreen> {
    private bool back;

    private void Start() {
        // SlideManager shows slides with FadeOut, so back is true only once this slide is fully
        // shown, and cancel presses during fades are ignored.
        Slide.OnAfterFadeOut += () => back = true;
        Slide.OnBeforeFadeIn += () => back = false;
    }

    public void ResumeGame() {
        Singleton<MatchManager>.Instance.ResumeGame();
    }

    public void RestartGame() {
        // Players are removed and round results are reset before the level reloads, and
        // SwitchLevel unloads the loaded level first.
        Singleton<MatchManager>.Instance.DestroyAllPlayers();
        PersistentSingleton<GameData>.Instance.InitRoundsResult();
        PersistentSingleton<SlideManager>.Instance.SwitchLevel(PersistentSingleton<GameData>.Instance.GetSelectedLevel());
    }
    public void StageSelect() {
        PersistentSingleton<SlideManager>.Instance.SwitchMainMenu<StageSelectScreen>();
    }

    public void CharacterSelect() {
        PersistentSingleton<SlideManager>.Instance.SwitchMainMenu<CharacterSelectScreen>();
    }

    public void HelpAndOptions() {
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<HelpAndOptionsScreen>.Slide);
    }

    public void MainMenu() {
        PersistentSingleton<SlideManager>.Instance.SwitchMainMenu<MainMenuScreen>();
    }

    void Update() {
        if (!back) {
            return;
        }

        foreach (var player in ReInput.players.Players) {
            if (player.GetButtonDown("UICancel")) {
                Singleton<MatchManager>.Instance.ResumeGame();
            }
        }
    }
}
