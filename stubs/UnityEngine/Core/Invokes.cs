// Stand-in for UnityEngine (Unity engine): the schedule behind MonoBehaviour.Invoke/InvokeRepeating, on scaled time (the host's part).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Invokes
    {
        private sealed class Call
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        private static readonly List<Call> calls = new List<Call>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            calls.Add(new Call { owner = owner, method = method, due = Time.timeExact + time, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            calls.RemoveAll(c => c.owner == (object)owner && c.method == method);
        }

        internal static void CancelAll(MonoBehaviour owner)
        {
            calls.RemoveAll(c => c.owner == (object)owner);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return calls.Exists(c => c.owner == (object)owner && c.method == method);
        }

        internal static void Run()
        {
            if (calls.Count == 0)
            {
                return;
            }

            List<Call> due = calls.FindAll(c => c.due <= Time.timeExact);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Call call in due)
            {
                if (!calls.Contains(call))
                {
                    continue;
                }

                if (call.repeat > 0f)
                {
                    call.due += call.repeat;
                }
                else
                {
                    calls.Remove(call);
                }

                MethodInfo method = Messages.Find(call.owner.GetType(), call.method);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                    continue;
                }

                Messages.Call(call.owner, method);
            }
        }

        internal static void Clear()
        {
            calls.Clear();
        }
    }
}
