// Stand-in for UniRx: Scheduler — the main-thread scheduler on unscaled time and the recursive Schedule.
using System;

namespace UniRx
{
    public static class Scheduler
    {
        private static IScheduler mainThreadIgnoreTimeScale;

        public static IScheduler MainThreadIgnoreTimeScale
        {
            get { return mainThreadIgnoreTimeScale ?? (mainThreadIgnoreTimeScale = new FrameScheduler()); }
        }

        // Runs action after dueTime; the action may call its argument to run again after another time.
        public static IDisposable Schedule(this IScheduler scheduler, TimeSpan dueTime, Action<Action<TimeSpan>> action)
        {
            var cancel = new BooleanDisposable();
            Action<TimeSpan> again = null;
            again = time => scheduler.Schedule(time, () =>
            {
                if (!cancel.IsDisposed)
                {
                    action(again);
                }
            });
            again(dueTime);
            return cancel;
        }
    }
}
