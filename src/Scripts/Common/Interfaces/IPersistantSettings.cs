/*
 * Contract for settings objects that read and save their own data.
 */
using UnityEngine;

public interface IPersistantSettings {
    void ReadData();

    void SaveData();
}
