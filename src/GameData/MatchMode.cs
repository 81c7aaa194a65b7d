/*
 * Three match modes, with StrikeForGlory as the default zero value.
 */
using UnityEngine;


public enum MatchMode {
    StrikeForGlory,
    StrikeForFun,
    Survival
}
