// Stand-in for UnityEngine (Unity engine): UnitySynchronizationContext — the main thread's context; what is posted to it runs in the next frame, after Update.
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class UnitySynchronizationContext : SynchronizationContext
    {
        internal static readonly UnitySynchronizationContext Main = new UnitySynchronizationContext();

        private readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();

        // The host's thread is the main thread: it takes this context before it runs the game.
        internal static void Install()
        {
            if (Current != Main)
            {
                SetSynchronizationContext(Main);
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (posted)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(callback, state));
            }
        }

        internal void Execute()
        {
            int count;
            lock (posted)
            {
                count = posted.Count;
            }

            for (; count > 0; count--)
            {
                KeyValuePair<SendOrPostCallback, object> task;
                lock (posted)
                {
                    task = posted.Dequeue();
                }

                task.Key(task.Value);
            }
        }
    }
}
