// Stand-in helper for Spine.Unity (no API of its own): advances the AnimationState of every live, enabled skeleton component on EngineHost.OnFrame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    internal static class SkeletonTicker
    {
        private static readonly List<KeyValuePair<Behaviour, Action<float>>> live = new List<KeyValuePair<Behaviour, Action<float>>>();

        static SkeletonTicker()
        {
            EngineHost.OnFrame += Tick;
            EngineHost.Resetting += live.Clear;
        }

        public static void Add(Behaviour owner, Action<float> update)
        {
            live.RemoveAll(pair => ReferenceEquals(pair.Key, owner));
            live.Add(new KeyValuePair<Behaviour, Action<float>>(owner, update));
        }

        private static void Tick()
        {
            live.RemoveAll(pair => pair.Key == null);
            foreach (KeyValuePair<Behaviour, Action<float>> pair in live.ToArray())
            {
                if (pair.Key != null && pair.Key.isActiveAndEnabled)
                {
                    try
                    {
                        pair.Value(Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
