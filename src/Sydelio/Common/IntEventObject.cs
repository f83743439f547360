/*
 * Number-keyed store behind EventDispatcher's int and EventKey overloads, with the same two-level
 * layout: key first, then listeners by the caller's callback. Both Action and Action<object>
 * callbacks are wrapped into Action<object>, so a dispatch reaches either form under the same key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
    sealed class IntEventObject : Service<IntEventObject>
    {
        private readonly Dictionary<int, Dictionary<Delegate, Action<object>>>
            observerDictionary = new Dictionary<int, Dictionary<Delegate, Action<object>>>();

        private IntEventObject()
        {
        }

        public void AddListener(int key, Action<object> eventCallback, bool showDebugLog = false)
        {
            // The key is the caller's delegate, which is what RemoveListener
            // passes again.
            Action<object> convert = _object => { eventCallback(_object); };
            AddListener(key, eventCallback, convert, showDebugLog);
        }

        public void AddListener(int key, Action eventCallback, bool showDebugLog = false)
        {
            Action<object> convert = _object => { eventCallback(); };
            AddListener(key, eventCallback, convert, showDebugLog);
        }

        public void RemoveListener(int key, Action<object> eventCallback, bool showDebugLog = false)
        {
            RemoveByCallback(key, eventCallback, showDebugLog);
        }

        public void RemoveListener(int key, Action eventCallback, bool showDebugLog = false)
        {
            RemoveByCallback(key, eventCallback, showDebugLog);
        }

        private void AddListener(int key, Delegate callback, Action<object> action, bool showDebugLog = false)
        {
            if (showDebugLog)
            {
            }

            Dictionary<Delegate, Action<object>> internalDictionary;
            if (!observerDictionary.TryGetValue(key, out internalDictionary))

            {
                internalDictionary = new Dictionary<Delegate, Action<object>>();
                // Inner dictionaries are created on first add and never removed, even when
                // emptied.
                observerDictionary[key] = internalDictionary;
            }

            internalDictionary[callback] = action;
        }

        private void RemoveByCallback(int key, Delegate callback, bool showDebugLog = false)
        {
            if (showDebugLog)
            {
            }

            Dictionary<Delegate, Action<object>> internalDictionary;
            if (observerDictionary.TryGetValue(key, out internalDictionary))
            {
                internalDictionary.Remove(callback);
            }
        }

        /// <summary>
        /// Example: AddListener(5, cb) twice leaves one entry, and Dispatch(5, "x") calls cb once
        /// with "x". After RemoveListener(5, cb) the empty inner dictionary remains, so Dispatch(5)
        /// calls nothing and logs nothing, while Dispatch(6, null, true) on a never-used key logs.
        /// </summary>
        public void Dispatch(int key, object obj = null, bool showDebugLog = false)
        {
            Dictionary<Delegate, Action<object>> internalDictionary;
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
