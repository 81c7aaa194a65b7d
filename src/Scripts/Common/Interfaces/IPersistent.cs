/*
 * Contract for objects that take a Data instance through LoadData.
 */
using UnityEngine;

public interface IPersistent {
    void LoadData(Data data);
}
