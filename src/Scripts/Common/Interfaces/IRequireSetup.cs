/*
 * Contract for objects that expose a single, parameterless Setup step.
 */
using UnityEngine;

public interface IRequireSetup {
    void Setup();
}
