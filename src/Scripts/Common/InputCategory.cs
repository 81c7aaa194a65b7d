/*
 * Two input categories, with Default as the zero value.
 */
using UnityEngine;

public enum InputCategory {
    Default,
    UI
}
