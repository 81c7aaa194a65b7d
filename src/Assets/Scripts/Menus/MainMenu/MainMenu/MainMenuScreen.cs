/*
 * Button handlers for the main menu, each switching SlideManager to another slide; exit is passed
 * to LevelsManager.
 */
using UnityEngine;
using Rewired;

public class MainMenuScreen : SlideSingleton<MainMenuScreen>
{
    public MainMenuScreen() { }

    public void StrikeMode()
    { PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<StrikeScreen>.Slide); }

    public void RecRoom()
    { PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<RecRoomScreen>.Slide); }

    public void SurvivalMode()
    {
        // Mode is set before the switch; CharacterSelectScreen later reads it to rebuild its back
        // history. StrikeMode leaves Mode unchanged.
        PersistentSingleton<GameData>.Instance.Mode = MatchMode.Survival;
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<SurvivalScreen>.Slide);
    }

    public void HelpAndOptions()
    { PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<HelpAndOptionsScreen>.Slide); }

    public void ExtiGame() { PersistentSingleton<LevelsManager>.Instance.ExitGame();}
}
