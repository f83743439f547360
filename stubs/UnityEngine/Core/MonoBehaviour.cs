// Stand-in for UnityEngine (Unity engine): MonoBehaviour — the game's scripts; the host calls their messages, coroutines and invokes.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal Messages messages;
        internal Action update, lateUpdate, fixedUpdate;
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }

            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unlike Unity, which throws for a repeatRate that is nonzero and at most 0.00001,
            // this passes any rate on; a negative one then fires once, as Invoke does.
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Invokes.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
