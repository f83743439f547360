// Stand-in for the System.Threading.Tasks.Task that the Firebase SDK (Google Firebase) hands out: already finished, and its ContinueWith runs at once on the caller's (main) thread.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public class StandInTask : Task
    {
        internal StandInTask(Action work) : base(work)
        {
            RunSynchronously();
        }

        public new Task ContinueWith(Action<Task> continuationAction)
        {
            try
            {
                continuationAction(this);
                return Task.CompletedTask;
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
                return Task.FromException(exception);
            }
        }
    }
}
