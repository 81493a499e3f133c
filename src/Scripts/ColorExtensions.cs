/*
 * Extension method that reports whether two colours are equal by the == operator.
 */
using UnityEngine;

public static class ColorExtensions
{
    public static bool Compare(this Color color, Color other)
    {
        return color == other;
    }
}
