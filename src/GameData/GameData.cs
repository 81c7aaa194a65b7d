/*
 * Holds the match settings that outlive scene loads: each Rewired player's character choice, the
 * match mode and survival difficulty, the chosen level and the list of round winners. A selection
 * value indexes both the character prefabs and their thumbnails, and levels are reached by
 * SelectedLevel or by a name lookup. SelectedCharacters exists only after Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;

public class GameData : PersistentSingleton<GameData> {
    // In the order of the character select screen's thumbnails
    [SerializeField] private GameObject[] characters;
    [SerializeField] private Sprite[] charactersThumbnails;
    [SerializeField] private string[] levels;

    public GameObject[] Characters {
        get { return characters; }
    }

    // One per Rewired player, -1 for none
    public int[] SelectedCharacters { get; private set; }

    public int PlayersCount {
        // Counts players with at least one joystick attached, whether or not they picked a
        // character.
        get { return ReInput.players.Players.Count(player => player.controllers.joystickCount > 0); }
    }

    public MatchMode Mode { get; set; }
    public MatchDifficulty Difficulty { get; private set; }
    public int SelectedLevel { get; set; }
    public List<int> RoundsResult { get; private set; }

    protected override void Awake() {
        base.Awake();
        // The length is Rewired's player count at the time Awake runs.
        SelectedCharacters = Enumerable.Repeat(-1, ReInput.players.playerCount).ToArray();
    }

    public Sprite GetPlayerThumbnail(int player) {
        // A player whose selection is -1 makes this throw, as -1 is no valid index.
        return charactersThumbnails[SelectedCharacters[player]];
    }

    public void SetStrikeForGloryMode() {
        Mode = MatchMode.StrikeForGlory;
    }

    public void SetStrikeForFunMode() {
        Mode = MatchMode.StrikeForFun;
    }

    public void SetEasySurvivalMode() {
        SetSurvivalMode(MatchDifficulty.Easy);
    }

    public void SetMediumSurvivalMode() {
        SetSurvivalMode(MatchDifficulty.Medium);
    }

    public void SetHardSurvivalMode() {
        SetSurvivalMode(MatchDifficulty.Hard);
    }

    private void SetSurvivalMode(MatchDifficulty difficulty) {
        Mode = MatchMode.Survival;
        Difficulty = difficulty;
    }

    public int GetLevelIndexByName(string name) {
        // Gives -1 for a name that is not in levels.
        return Array.IndexOf(levels, name);
    }

    public string GetSelectedLevel() {
        // SelectedLevel is not range-checked, so an index outside levels throws.
        return levels[SelectedLevel];
    }

    // The winner of each round of the match about to load
    public void InitRoundsResult() {
        RoundsResult = new List<int>();
    }
}
