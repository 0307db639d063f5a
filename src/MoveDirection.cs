/*
 * Two axes, leftRight and UpDown, with default values 0 and 1.
 */
using UnityEngine;

public enum MoveDirection
{
    leftRight,
    UpDown
}
