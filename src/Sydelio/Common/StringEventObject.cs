/*
 * Text-keyed store behind EventDispatcher's string overloads: each key maps to listeners stored by
 * the caller's callback. Callbacks are wrapped as Action<object>, so Action and
 * Action<object> listeners share a table. Keys use the default string comparer, so matching is
 * exact and case-sensitive, and a null key throws from the Dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
    sealed class StringEventObject : Service<StringEventObject>
    {
        private readonly Dictionary<string, Dictionary<Delegate, Action<object>>>
            observerDictionary = new Dictionary<string, Dictionary<Delegate, Action<object>>>();

        private StringEventObject()
        {
        }

        public void AddListener(string key, Action<object> eventCallback, bool showDebugLog = false)
        {
            // Keying by the caller's delegate rather than convert lets RemoveListener find the entry
            // with the same callback.
            Action<object> convert = _object => { eventCallback(_object); };
            AddListener(key, eventCallback, convert);
        }

        public void AddListener(string key, Action eventCallback, bool showDebugLog = false)
        {
            Action<object> convert = _object => { eventCallback(); };
            AddListener(key, eventCallback, convert);
        }

        public void RemoveListener(string key, Action<object> eventCallback, bool showDebugLog = false)
        {
            RemoveByCallback(key, eventCallback, showDebugLog);
        }

        public void RemoveListener(string key, Action eventCallback, bool showDebugLog = false)
        {
            RemoveByCallback(key, eventCallback, showDebugLog);
        }

        private void AddListener(string key, Delegate callback, Action<object> action)
        {
            Dictionary<Delegate, Action<object>> internalDictionary;
            if (!observerDictionary.TryGetValue(key, out internalDictionary))
            {
                internalDictionary = new Dictionary<Delegate, Action<object>>();
                observerDictionary[key] = internalDictionary;
            }

            // Re-adding a callback with the same method and target under a key overwrites the earlier wrapper
            // instead of adding a second call.
            internalDictionary[callback] = action;
        }

        private void RemoveByCallback(string key, Delegate callback, bool showDebugLog = false)
        {
            if (showDebugLog)
            {
            }

            Dictionary<Delegate, Action<object>> internalDictionary;
            if (observerDictionary.TryGetValue(key, out internalDictionary))
            {
                // Removing an absent callback or key has no effect; the emptied inner dictionary stays
                // in place.
                internalDictionary.Remove(callback);
            }
        }

        /// <summary>
        /// Logs only for a key that never had a listener; a key whose listeners were all removed
        /// passes silently. Example: Dispatch("score", 10) hands the boxed 10 to
        /// Action&lt;object&gt; listeners and calls Action listeners without it.
        /// </summary>
        public void Dispatch(string key, object obj = null, bool showDebugLog = false)
        {
            Dictionary<Delegate, Action<object>> internalDictionary;
            if (observerDictionary.TryGetValue(key, out internalDictionary))
            {
                var values = new List<Action<object>>(internalDictionary.Values);
                foreach (var item in values)
                {
                    item.Invoke(obj);
                }
            }
            else
            {
                if (showDebugLog)
                {
                    Debug.LogFormat("[EVENT-BUST-STRING] No dispatch to send: (key:{0}, action:{1})", key, obj);
                }
            }
        }

        public override void OnAwake()
        {
        }
    }
}
