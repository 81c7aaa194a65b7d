/*
 * Four character action kinds: JUMP, DASH, ATTACK and GLORY.
 */
using UnityEngine;

public enum CharacterAction {
    JUMP,
    DASH,
    ATTACK,
    GLORY
}
