// Stand-in for UniRx: IScheduler — runs an action after a time.
using System;

namespace UniRx
{
    public interface IScheduler
    {
        IDisposable Schedule(TimeSpan dueTime, Action action);
    }
}
