/*
 * Shortens ints of 1000 or more to truncated thousands, so 1999 becomes "1k".
 */
using UnityEngine;

public static class IntExtensions
{
    public static string ToKFormat(this int value)
    {
        return (value < 1000) ? value.ToString() : (value / 1000) + "k";
    }
}
