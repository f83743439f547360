// Stand-in for TMPro (TextMesh Pro): TMPro_EventManager.TEXT_CHANGED_EVENT and its FastAction — subscribers called in order.
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class FastAction<A>
    {
        private readonly List<Action<A>> delegates = new List<Action<A>>();

        public void Add(Action<A> rhs)
        {
            if (!delegates.Contains(rhs))
            {
                delegates.Add(rhs);
            }
        }

        public void Remove(Action<A> rhs)
        {
            delegates.Remove(rhs);
        }

        public void Call(A a)
        {
            // Calls a copy of the list, so a handler added or removed during a call affects only
            // later calls; TMPro walks its live linked list instead.
            foreach (var action in delegates.ToArray())
            {
                action(a);
            }
        }
    }

    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }
}
