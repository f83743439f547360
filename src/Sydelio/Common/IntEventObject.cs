/*
 * Number-keyed store behind EventDispatcher's int and EventKey overloads, with the same two-level
 * layout: key first, then listeners by callback hash code. Both Action and Action<object>
 * callbacks are wrapped into Action<object>, so a dispatch reaches either form under the same key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
    sealed class IntEventObject : Service<IntEventObject>
    {
        private readonly Dictionary<int, Dictionary<int, Action<object>>>
            observerDictionary = new Dictionary<int, Dictionary<int, Action<object>>>();

        private IntEventObject()
        {
        }

        public void AddListener(int key, Action<object> eventCallback, bool showDebugLog = false)
        {
            // The stored hash comes from the caller's delegate, which is what RemoveListener
            // recomputes.
            var hash = eventCallback.GetCallbackHash();
            Action<object> convert = _object => { eventCallback(_object); };
            AddListener(key, hash, convert, showDebugLog);
        }

        public void AddListener(int key, Action eventCallback, bool showDebugLog = false)
        {
            var hash = eventCallback.GetCallbackHash();
            Action<object> convert = _object => { eventCallback(); };
            AddListener(key, hash, convert, showDebugLog);
        }

        public void RemoveListener(int key, Action<object> eventCallback, bool showDebugLog = false)
        {
            var hash = eventCallback.GetCallbackHash();
            RemoveByHashCode(key, hash, showDebugLog);
        }

        public void RemoveListener(int key, Action eventCallback, bool showDebugLog = false)
        {
            var hash = eventCallback.GetCallbackHash();
            RemoveByHashCode(key, hash, showDebugLog);
        }

        private void AddListener(int key, int hashCode, Action<object> action, bool showDebugLog = false)
        {
            if (showDebugLog)
            {
            }

            Dictionary<int, Action<object>> internalDictionary;
            if (!observerDictionary.TryGetValue(key, out internalDictionary))

            {
                internalDictionary = new Dictionary<int, Action<object>>();
                // Inner dictionaries are created on first add and never removed, even when
                // emptied.
                observerDictionary[key] = internalDictionary;
            }

            internalDictionary[hashCode] = action;
        }

        private void RemoveByHashCode(int key, int hashCode, bool showDebugLog = false)
        {
            if (showDebugLog)
            {
            }

            Dictionary<int, Action<object>> internalDictionary;
            if (observerDictionary.TryGetValue(key, out internalDictionary))
            {
                internalDictionary.Remove(hashCode);
            }
        }

        /// <summary>
        /// Example: AddListener(5, cb) twice leaves one entry, and Dispatch(5, "x") calls cb once
        /// with "x". After RemoveListener(5, cb) the empty inner dictionary remains, so Dispatch(5)
        /// calls nothing and logs nothing, while Dispatch(6, null, true) on a never-used key logs.
        /// </summary>
        public void Dispatch(int key, object obj = null, bool showDebugLog = false)
        {
            Dictionary<int, Action<object>> internalDictionary;
            if (observerDictionary.TryGetValue(key, out internalDictionary))
            {
                var values = new List<Action<object>>(internalDictionary.Values);
                foreach (var item in values)
                {
                    // Listeners added or removed under this key during the loop take effect from
                    // the next dispatch.
                    item.Invoke(obj);
                }
            }
            else
            {
                if (showDebugLog)
                {
                    Debug.LogFormat("[EVENT-BUST-INT] No dispatch to send: (key:{0}, action:{1})", key, obj);
                }
            }
        }

        public override void OnAwake()
        {
        }
    }
}
