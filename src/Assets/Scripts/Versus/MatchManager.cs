/*
 * Start places each Rewired player's chosen character prefab under the spawn point of the same
 * index, then passes the round count to the match UI and starts its intro. Update opens the pause
 * slide on any player's Pause press unless a pause menu already exists; ResumeGame closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class MatchManager : Singleton<MatchManager>
{
    [SerializeField] Transform[] spawnPoints;

    List<GameObject> players = new List<GameObject>();

    public MatchManager() { }

    void Start()
    {
        int[] selectedCharacters = PersistentSingleton<GameData>.Instance.SelectedCharacters;

        for (int i = 0; i < spawnPoints.Length && i < selectedCharacters.Length; i++)
        {
            // That spawn point stays empty.
            if (selectedCharacters[i] == -1) { continue; }
            players.Add(Instantiate(PersistentSingleton<GameData>.Instance.Characters[selectedCharacters[i]], spawnPoints[i]));
        }

        // RoundsResult is null until GameData.InitRoundsResult has run.
        Singleton<MatchUIManager>.Instance.SetRoundCount(PersistentSingleton<GameData>.Instance.RoundsResult.Count);
        StartCoroutine(Singleton<MatchUIManager>.Instance.MatchBegin());
    }

    void Update()
    {
        if (SlideSingleton<PauseMenuScreen>.Instance) { return; }

        foreach (Player player in ReInput.players.Players)
        { if (player.GetButtonDown("Pause")) { StartCoroutine(PersistentSingleton<SlideManager>.Instance.SwitchPauseMenu()); return; } }
    }

    public void ResumeGame() { StartCoroutine(PersistentSingleton<SlideManager>.Instance.ExitPauseMenu()); }

    public void DestroyAllPlayers()
    {
        foreach (GameObject player in players) { Destroy(player); }
        players.Clear();
    }
}
