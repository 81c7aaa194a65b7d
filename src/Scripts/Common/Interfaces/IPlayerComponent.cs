/*
 * Contract for player components that can be paused and resumed.
 */
using UnityEngine;

public interface IPlayerComponent {
    void Pause();

    void Resume();
}
