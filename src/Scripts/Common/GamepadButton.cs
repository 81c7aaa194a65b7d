/*
 * Six gamepad buttons: Left, Right, A, B, X and Y.
 */
using UnityEngine;


public enum GamepadButton {
    Left,
    Right,
    A,
    B,
    X,
    Y
}
