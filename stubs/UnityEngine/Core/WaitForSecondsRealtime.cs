// Stand-in for UnityEngine (Unity engine): WaitForSecondsRealtime — waits on unscaled time, so timeScale 0 does not hold it.
namespace UnityEngine
{
    /// <summary>
    /// Fixes its end time at the first keepWaiting check, on simulated unscaled time, and clears it
    /// once done.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float waitTime;
        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f)
                {
                    waitUntil = Time.realtimeSinceStartup + waitTime;
                }

                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait)
                {
                    Reset();
                }

                return wait;
            }
        }

        public override void Reset()
        {
            waitUntil = -1f;
        }
    }
}
