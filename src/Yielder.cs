/*
 * Cached scaled-time waits, one per duration, so coroutines do not make a new WaitForSeconds on
 * every pass.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Yielder
{
    private static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        if (!waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waits[seconds] = wait;
        }

        return wait;
    }
}
