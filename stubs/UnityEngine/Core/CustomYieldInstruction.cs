// Stand-in for UnityEngine (Unity engine): CustomYieldInstruction — keeps a coroutine waiting while keepWaiting is true, checked each frame.
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
