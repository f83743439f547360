/*
 * Type-keyed store behind EventDispatcher's generic overloads: an outer dictionary maps each event
 * type to an inner dictionary of listeners keyed by the caller's callback (its method and target). The public add
 * methods wrap Action<T> or Action into Action<object>, so one inner shape serves both, while
 * removal needs only the callback. Dispatch looks up typeof(T) exactly, so a listener on a base type
 * does not hear a derived event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
    sealed class GenericEventObject : Service<GenericEventObject>
    {
        private readonly Dictionary<Type, Dictionary<Delegate, Action<object>>>
            observerDictionary = new Dictionary<Type, Dictionary<Delegate, Action<object>>>();

        private GenericEventObject()
        {
        }

        public void AddListener<T>(Action<T> eventCallback, bool showDebugLog = false)
        {
            // Keyed by the caller's delegate, not by the wrapper, so a later
            // RemoveListener with the same callback finds the entry even though convert is a new
            // closure each time.
            Action<object> convert = _object => { eventCallback((T)_object); };
            AddListener<T>(eventCallback, convert, showDebugLog);
        }

        public void AddListener<T>(Action eventCallback, bool showDebugLog = false)
        {
            Action<object> convert = _object => { eventCallback(); };
            AddListener<T>(eventCallback, convert, showDebugLog);
        }

        public void RemoveListener<T>(Action<T> eventCallback, bool showDebugLog = false)
        {
            RemoveByCallback<T>(eventCallback, showDebugLog);
        }

        public void RemoveListener<T>(Action eventCallback, bool showDebugLog = false)
        {
            RemoveByCallback<T>(eventCallback, showDebugLog);
        }

        private void AddListener<T>(Delegate callback, Action<object> action, bool showDebugLog = false)
        {
            var key = typeof(T);
            if (showDebugLog)
            {
            }

            Dictionary<Delegate, Action<object>> internalDictionary;
            if (!observerDictionary.TryGetValue(key, out internalDictionary))
            {
                internalDictionary = new Dictionary<Delegate, Action<object>>();
                observerDictionary[key] = internalDictionary;
            }

            // Assignment replaces: adding the same callback twice keeps one entry, and one removal
            // clears it.
            internalDictionary[callback] = action;
        }

        private void RemoveByCallback<T>(Delegate callback, bool showDebugLog = false)
        {
            var key = typeof(T);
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
        /// Listeners run in the inner dictionary's enumeration order, from a copy taken when
        /// dispatch starts, so listeners added or removed while it runs take effect on the next
        /// dispatch.
        /// </summary>
        public void Dispatch<T>(T obj = default(T), bool showDebugLog = false)
        {
            var key = typeof(T);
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
                    Debug.LogFormat("[EVENT-BUST] No dispatch to send: (key:{0}, action:{1})", key, obj);
                }
            }
        }

        public override void OnAwake()
        {
        }
    }
}
