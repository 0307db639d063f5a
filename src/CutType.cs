/*
 * Two cut kinds, fromTo and peel, numbered 0 and 1 by default.
 */
using UnityEngine;

public enum CutType
{
    fromTo,
    peel
}
