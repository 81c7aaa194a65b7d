/*
 * Each frame, raises OnPlayerJoin when a Rewired player gains its first joystick and OnPlayerLeave
 * when it has none left. The joined set's Add and Remove return false when nothing changed, so
 * each event fires once per change.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class InputHandler : PersistentSingleton<InputHandler> {
    private readonly HashSet<int> joined = new HashSet<int>();

    public event Action<int> OnPlayerJoin;
    public event Action<int> OnPlayerLeave;

    private void Update() {
        foreach (var player in ReInput.players.Players) {
            if (player.controllers.joystickCount > 0) {
                if (joined.Add(player.id) && OnPlayerJoin != null) {
                    OnPlayerJoin(player.id);
                }
            } else if (joined.Remove(player.id) && OnPlayerLeave != null) {
                OnPlayerLeave(player.id);
            }
        }
    }
}
