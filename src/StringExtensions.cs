/*
 * String conversions: parsing a date with DateTime.Parse, measuring a parsed date from the Unix
 * epoch, and cutting a clone name at its first space.
 */
using System;
using UnityEngine;

public static class StringExtensions   
{
    public static DateTime ToDateTime(this string value)
    {
        return DateTime.Parse(value);
    }

    public static TimeSpan ToTimeSpan(this string value)
    {
        return value.ToDateTime().Subtract(new DateTime(1970, 1, 1));
    }

    public static string TrimCloneName(this string value)
    {
        var names = value.Split(' ');
        return names[0] ?? value;
    }
}
