/*
 * Three phases of a match: Intro, then Fight, then Finish.
 */
using UnityEngine;

public enum MatchMoment {
    Intro,
    Fight,
    Finish
}
