/*
 * Text-keyed store behind EventDispatcher's string overloads: each key maps to listeners stored by
 * the hash code of the caller's callback. Callbacks are wrapped as Action<object>, so Action and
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
        private readonly Dictionary<string, Dictionary<int, Action<object>>>
            observerDictionary = new Dictionary<string, Dictionary<int, Action<object>>>();

        private StringEventObject()
        {
        }

        public void AddListener(string key, Action<object> eventCallback, bool showDebugLog = false)
        {
            // Hashing the caller's delegate rather than convert lets RemoveListener find the entry
            // with the same callback.
            var hash = eventCallback.GetCallbackHash();
            Action<object> convert = _object => { eventCallback(_object); };
            AddListener(key, hash, convert);
        }

        public void AddListener(string key, Action eventCallback, bool showDebugLog = false)
        {
            var hash = eventCallback.GetCallbackHash();
            Action<object> convert = _object => { eventCallback(); };
            AddListener(key, hash, convert);
        }

        public void RemoveListener(string key, Action<object> eventCallback, bool showDebugLog = false)
        {
            var hash = eventCallback.GetCallbackHash();
            RemoveByHashCode(key, hash, showDebugLog);
        }

        public void RemoveListener(string key, Action eventCallback, bool showDebugLog = false)
        {
            var hash = eventCallback.GetCallbackHash();
            RemoveByHashCode(key, hash, showDebugLog);
        }

        private void AddListener(string key, int hashCode, Action<object> action)
        {
            Dictionary<int, Action<object>> internalDictionary;
            if (!observerDictionary.TryGetValue(key, out internalDictionary))
            {
                internalDictionary = new Dictionary<int, Action<object>>();
                observerDictionary[key] = internalDictionary;
            }

            // Re-adding a callback with the same hash under a key overwrites the earlier wrapper
            // instead of adding a second call.
            internalDictionary[hashCode] = action;
        }

        private void RemoveByHashCode(string key, int hashCode, bool showDebugLog = false)
        {
            if (showDebugLog)
            {
            }

            Dictionary<int, Action<object>> internalDictionary;
            if (observerDictionary.TryGetValue(key, out internalDictionary))
            {
                // Removing an absent hash or key has no effect; the emptied inner dictionary stays
                // in place.
                internalDictionary.Remove(hashCode);
            }
        }

        /// <summary>
        /// Logs only for a key that never had a listener; a key whose listeners were all removed
        /// passes silently. Example: Dispatch("score", 10) hands the boxed 10 to
        /// Action&lt;object&gt; listeners and calls Action listeners without it.
        /// </summary>
        public void Dispatch(string key, object obj = null, bool showDebugLog = false)
        {
            Dictionary<int, Action<object>> internalDictionary;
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
