/*
 * Three brush kinds, soyBrush, saltBrush and pepperBrush, numbered 0 to 2.
 */
using UnityEngine;

public enum SeasonBrushType
{
    soyBrush,
    saltBrush,
    pepperBrush
}
