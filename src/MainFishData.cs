/*
 * Serializable pairing of a fish prefab, its sprite and main-fish name.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class MainFishData
{
    public GameObject prefObj;
    public Sprite sprite;
    public string mainFishName;
}
