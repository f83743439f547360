// Stand-in for DG.Tweening.Core (DOTween): TweenManager — advances the live tweens once a frame on EngineHost.OnFrame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineHost.OnFrame += Update;
            EngineHost.Resetting += tweens.Clear;
        }

        public static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // A tween starts counting in the frame after it was made (a Sequence advances its own parts).
        private static void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying || tween.sequenceParent != null || tween.createdFrame == Time.frameCount)
                {
                    continue;
                }

                if (tween.TargetDestroyed)
                {
                    tween.active = false;
                    continue;
                }

                try
                {
                    tween.Update(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a tween that fails (its target gone or broken) is killed.
                    tween.active = false;
                    Debug.LogWarning("DOTween: a tween failed and was killed (" + e + ")");
                }
            }

            tweens.RemoveAll(t => !t.active || (t.sequenceParent != null && !t.sequenceParent.active));
        }

        public static int Kill(object target, bool complete)
        {
            return Each(target, t => t.Kill(complete));
        }

        public static int SetPlaying(object target, bool playing)
        {
            return Each(target, t => t.isPlaying = playing);
        }

        private static int Each(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.sequenceParent == null && Equals(tween.target, target))
                {
                    action(tween);
                    count++;
                }
            }

            return count;
        }
    }
}
