/*
 * Internal enum with two camera modes, Game and Action.
 */
using UnityEngine;


internal enum CameraMode {
    Game,
    Action
}
