/*
 * Pairs a pet ID string with the prefab to spawn for it.
 */
using UnityEngine;

[System.Serializable]
public struct PetSpawnData
{
    public string petID;
    public GameObject petPrefab;
}
