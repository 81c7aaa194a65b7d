/*
 * Three match difficulty levels, Easy, Medium and Hard, in that order.
 */
using UnityEngine;


public enum MatchDifficulty {
    Easy,
    Medium,
    Hard
}
