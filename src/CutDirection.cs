/*
 * Seven cut directions: two axis pairs, unlimited, and four single ways.
 */
using UnityEngine;

public enum CutDirection
{
    upDown,
    leftRight,
    unlimited,
    up,
    down,
    left,
    right
}
