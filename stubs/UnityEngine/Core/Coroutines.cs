// Stand-in for UnityEngine (Unity engine): the coroutine scheduler behind MonoBehaviour.StartCoroutine (the host's part, no Unity API).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }

            var coroutine = new Coroutine(owner, routine);
            running.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        // Runs the routine up to its next yield, going straight on where the yielded thing is already over.
        private static void Resume(Coroutine co)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }

                if (co.stopped)
                {
                    return;
                }

                if (!more)
                {
                    Finish(co);
                    return;
                }

                object current = co.routine.Current;
                co.waitingOn = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    co.resumeAt = Time.timeExact + wait.seconds;
                    return;
                }

                if (current is IEnumerator nested)
                {
                    var child = new Coroutine(co.owner, nested) { nestedIn = co };
                    running.Add(child);
                    Resume(child);
                    current = child;
                    co.waitingOn = child;
                }

                if (current is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }

                    other.waiters.Add(co);
                }

                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine waiter in co.waiters)
            {
                if (!waiter.stopped && waiter.waitingOn == co)
                {
                    Resume(waiter);
                }
            }
        }

        // After Update: resumes what waited a frame, for its seconds or for an operation.
        internal static void Tick()
        {
            if (running.Count == 0)
            {
                return;
            }

            foreach (Coroutine co in running.ToArray())
            {
                if (!co.stopped && !co.done && co.yieldFrame < Time.frameCount && Ready(co))
                {
                    Resume(co);
                }
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _:
                    return Time.timeExact >= co.resumeAt;
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine _:
                    return false;
                default:
                    // Any other yielded value, null included, lands here and resumes after the
                    // next Update. Unity instead resumes WaitForFixedUpdate after FixedUpdate and
                    // WaitForEndOfFrame at the end of the frame.
                    return true;
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }

            Coroutine co = running.Find(c => c.owner == (object)owner && c.routine == routine && c.nestedIn == null);
            if (co != null)
            {
                Stop(co);
            }
        }

        internal static void Stop(Coroutine co)
        {
            co.stopped = true;
            running.Remove(co);
            if (co.waitingOn is Coroutine child && child.nestedIn == co)
            {
                Stop(child);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            running.RemoveAll(co => co.owner == (object)owner && (co.stopped = true));
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }
}
