// Stand-in helper for the outside services (no library of its own): runs their later answers on the next engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class StandInFrames
{
    private static readonly List<Action> pending = new List<Action>();

    static StandInFrames()
    {
        EngineHost.OnFrame += RunPending;
        EngineHost.Resetting += pending.Clear;
    }

    public static void Next(Action action)
    {
        pending.Add(action);
    }

    private static void RunPending()
    {
        if (pending.Count == 0)
        {
            return;
        }

        Action[] due = pending.ToArray();
        pending.Clear();
        foreach (Action action in due)
        {
            action();
        }
    }
}
