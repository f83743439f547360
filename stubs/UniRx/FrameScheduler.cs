// Stand-in for UniRx (its main-thread schedulers): runs scheduled actions on EngineHost.OnFrame once their time has passed, in unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    internal sealed class FrameScheduler : IScheduler
    {
        private readonly List<Work> queue = new List<Work>();

        public FrameScheduler()
        {
            EngineHost.OnFrame += Tick;
            EngineHost.Resetting += queue.Clear;
        }

        // The time counts from the frame after the call, so a zero wait runs on the next frame.
        public IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            var work = new Work { remaining = Math.Max(0, dueTime.TotalSeconds), action = action, frame = Time.frameCount };
            queue.Add(work);
            return work.cancel;
        }

        private void Tick()
        {
            float delta = Time.unscaledDeltaTime;
            foreach (Work work in queue.ToArray())
            {
                if (work.frame == Time.frameCount)
                {
                    continue;
                }

                work.remaining -= delta;
                if (work.remaining > 1e-5 && !work.cancel.IsDisposed)
                {
                    continue;
                }

                queue.Remove(work);
                if (work.cancel.IsDisposed)
                {
                    continue;
                }

                try
                {
                    work.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private sealed class Work
        {
            public readonly BooleanDisposable cancel = new BooleanDisposable();
            public double remaining;
            public Action action;
            public int frame;
        }
    }
}
