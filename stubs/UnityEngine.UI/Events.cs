// Stand-in for UnityEngine.Events (Unity engine): UnityAction and UnityEvent — listeners kept in a list and really invoked;
// persistent calls (the inspector's wiring, saved with the object, so Instantiate copies them into the copy).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        // As the editor's UnityEventTools.AddPersistentListener / AddBoolPersistentListener: a call on an object, saved with the event.
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddBoolPersistentListener(Object target, string methodName, bool argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, boolArgument = argument });
        }

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                call.Invoke();
            }

            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public bool boolArgument;

        public void Invoke()
        {
            if (target != null)
            {
                var method = target.GetType().GetMethod(methodName, hasArgument ? new[] { typeof(bool) } : Type.EmptyTypes);
                // If no public method matches the name and argument list, method is null and this
                // line throws; Unity skips a persistent call whose method it cannot resolve.
                method.Invoke(target, hasArgument ? new object[] { boolArgument } : null);
            }
        }
    }
}
