// Stand-in for UnityEngine (Unity engine): WaitForSeconds — resumes a coroutine after that much scaled time (Time.time).
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
