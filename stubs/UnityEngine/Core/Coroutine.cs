// Stand-in for UnityEngine (Unity engine): Coroutine — a running coroutine; yielding it waits until it ends.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine nestedIn;
        internal object waitingOn;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;
        internal bool stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}
