/*
 * Ties a type-keyed event listener to a component's lifetime by putting an EvenDisableListener or
 * EventDestroyListener on its GameObject and handing it the callback.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// The listener lives on the GameObject, so disabling only mono does not unsubscribe;
        /// deactivating the GameObject does.
        /// </summary>
        public static void BindUntilDisable<T>(this MonoBehaviour mono, Action<T> action)
        {
            GetOrAddComponent<T, EvenDisableListener>(mono, action);
        }

        public static void BindUntilDestroy<T>(this MonoBehaviour mono, Action<T> action)
        {
            GetOrAddComponent<T, EventDestroyListener>(mono, action);
        }

        public static void BindUntilDisable<T>(this MonoBehaviour mono, Action action)
        {
            GetOrAddComponent<T, EvenDisableListener>(mono, action);
        }


        public static void BindUntilDestroy<T>(this MonoBehaviour mono, Action action)
        {
            GetOrAddComponent<T, EventDestroyListener>(mono, action);
        }

        private static void GetOrAddComponent<T, TS>(MonoBehaviour mono, Action<T> action)
            where TS : EventListenerBase
        {
            // An existing listener component is reused, and SetListener adds to its
            // subscribeCaller, so its later disable or destroy callback unsubscribes every
            // binding on that GameObject.
            var component = mono.GetComponent<TS>();
            // Unity's overloaded equality makes a destroyed component compare as null too.
            if (null == component)
            {
                component = mono.gameObject.AddComponent<TS>();
            }

            component.SetListener<T>(action);
        }

        private static void GetOrAddComponent<T, TS>(MonoBehaviour mono, Action action) where TS : EventListenerBase
        {
            var component = mono.GetComponent<TS>();
            if (null == component)
            {
                component = mono.gameObject.AddComponent<TS>();
            }

            component.SetListener<T>(action);
        }
    }
}
