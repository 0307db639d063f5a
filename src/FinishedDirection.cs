/*
 * Four move directions, up, down, left and right, numbered 0 to 3.
 */
using UnityEngine;

public enum FinishedDirection
{
    moveUp,
    moveDown,
    moveLeft,
    moveRight,
}
