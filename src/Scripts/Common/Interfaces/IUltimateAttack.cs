/*
 * Contract for an attack that reports whether it can fire and then fires.
 */
using UnityEngine;

public interface IUltimateAttack {
    bool CanAttack {
        get;
    }

    void Attack();
}
