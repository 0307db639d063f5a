/*
 * Serializable record of a prefab, its destination position and two timing values.
 */
using UnityEngine;
using System;

[Serializable]
public class CookPhaseData {
    public GameObject prefObj;
    public Vector2 destPos;
    public float addTime;
    public float keepTime;
}
