/*
 * Static entry point for the game's event bus, forwarding each call to one of three stores:
 * GenericEventObject keyed by event type, StringEventObject keyed by text and IntEventObject keyed
 * by number. Listeners added through one store are never reached by dispatches to another, so a
 * key must be used with the same overload family on both ends. Removal matches on the callback's
 * hash code, so a caller should remove with the same delegate it added.
 */
using System;

namespace Sydelio.Common
{
    public static class EventDispatcher
    {
        #region generic event

        public static void AddListener<T>(Action<T> eventCallback, bool showDebugLog = false)
        {
            GenericEventObject.Instance.AddListener(eventCallback, showDebugLog);
        }

        public static void RemoveListener<T>(Action<T> eventCallback, bool showDebugLog = false)
        {
            GenericEventObject.Instance.RemoveListener(eventCallback, showDebugLog);
        }

        /// <summary>
        /// Sends a payload of type T to every listener registered for exactly T.
        /// </summary>
        public static void Dispatch<T>(T action, bool showDebugLog, bool isGeneric)
        {
            GenericEventObject.Instance.Dispatch(action, showDebugLog);
        }

        public static void AddListener<T>(Action eventCallback, bool showDebugLog = false)
        {
            GenericEventObject.Instance.AddListener<T>(eventCallback, showDebugLog);
        }

        public static void RemoveListener<T>(Action eventCallback, bool showDebugLog = false)
        {
            GenericEventObject.Instance.RemoveListener<T>(eventCallback, showDebugLog);
        }

        /// <summary>
        /// Signal form: listeners receive default(T), which is null for a class and zeroed fields
        /// for a struct, so Action&lt;T&gt; listeners of such an event must not rely on the
        /// payload.
        /// </summary>
        public static void Dispatch<T>(bool showDebugLog = false)
        {
            GenericEventObject.Instance.Dispatch(default(T), showDebugLog);
        }

        #endregion

        #region using (dynamic string key)

        /// <summary>
        /// String keys are compared with the default Dictionary comparer, so "Win" and "win" are
        /// separate events, and a null key throws.
        /// </summary>
        public static void AddListener(string key, Action<object> eventCallback, bool showDebugLog = false)
        {
            StringEventObject.Instance.AddListener(key, eventCallback, showDebugLog);
        }

        public static void RemoveListener(string key, Action<object> eventCallback, bool showDebugLog = false)
        {
            StringEventObject.Instance.RemoveListener(key, eventCallback, showDebugLog);
        }

        /// <summary>
        /// value defaults to null; Action listeners ignore it and Action&lt;object&gt; listeners
        /// receive it as is.
        /// </summary>
        public static void Dispatch(string key, object value = null, bool showDebugLog = false)
        {
            StringEventObject.Instance.Dispatch(key, value, showDebugLog);
        }

        public static void AddListener(string key, Action eventCallback, bool showDebugLog = false)
        {
            StringEventObject.Instance.AddListener(key, eventCallback, showDebugLog);
        }

        public static void RemoveListener(string key, Action eventCallback, bool showDebugLog = false)
        {
            StringEventObject.Instance.RemoveListener(key, eventCallback, showDebugLog);
        }

        #endregion

        #region using (dynamic int key)

        /// <summary>
        /// Int keys share one table with the EventKey overloads below.
        /// </summary>
        public static void AddListener(int key, Action<object> eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.AddListener(key, eventCallback, showDebugLog);
        }

        public static void RemoveListener(int key, Action<object> eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.RemoveListener(key, eventCallback, showDebugLog);
        }

        public static void Dispatch(int key, object value = null, bool showDebugLog = false)
        {
            IntEventObject.Instance.Dispatch(key, value, showDebugLog);
        }

        public static void AddListener(int key, Action eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.AddListener(key, eventCallback, showDebugLog);
        }

        public static void RemoveListener(int key, Action eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.RemoveListener(key, eventCallback, showDebugLog);
        }

        #endregion

        #region using (Enum key)

        /// <summary>
        /// The enum is cast to its int value, so EventKey members and raw int keys collide: if a
        /// member equals 3, Dispatch(3) reaches its listeners too. This overload never logs a
        /// missing key.
        /// </summary>
        public static void Dispatch(EventKey key, object value)
        {
            IntEventObject.Instance.Dispatch((int)key, value, false);
        }

        public static void AddListener(EventKey key, Action eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.AddListener((int)key, eventCallback, showDebugLog);
        }

        public static void AddListener(EventKey key, Action<object> eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.AddListener((int)key, eventCallback, showDebugLog);
        }

        public static void RemoveListener(EventKey key, Action<object> eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.RemoveListener((int)key, eventCallback, showDebugLog);
        }

        public static void RemoveListener(EventKey key, Action eventCallback, bool showDebugLog = false)
        {
            IntEventObject.Instance.RemoveListener((int)key, eventCallback, showDebugLog);
        }

        /// <summary>
        /// Any int or enum key, with or without a payload: Dispatch(EventKey.X),
        /// Dispatch(EventKey.X, value, false) and Dispatch&lt;int&gt;(EventID.X, value) all reach
        /// the number table under the key's int value.
        /// </summary>
        public static void Dispatch<T>(T key, object value = null, bool showDebugLog = false) where T : struct, IConvertible
        {
            IntEventObject.Instance.Dispatch(key.ToInt32(null), value, showDebugLog);
        }

        #endregion
    }
}
