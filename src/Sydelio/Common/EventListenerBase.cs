/*
 * Base for lifecycle listener components: it holds one subscribe/unsubscribe switch that
 * subclasses flip from Unity callbacks.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    public class EventListenerBase : MonoBehaviour
    {
        /// <summary>
        /// true adds the bound callback to GenericEventObject and false removes it; the field stays
        /// null until SetListener runs.
        /// </summary>
        protected Action<bool> subscribeCaller;
        public void SetListener<T>(Action<T> Action)
        {
            Action<bool> caller = active =>
            {
                if (active)
                {
                    GenericEventObject.Instance.AddListener(Action);
                }
                else
                {
                    GenericEventObject.Instance.RemoveListener(Action);
                }
            };

            // Subscribes at once because, on an active GameObject, Awake or OnEnable of a
            // just-added component has already run while subscribeCaller was null.
            subscribeCaller += caller;
            caller.Invoke(true);
        }

        public void SetListener<T>(Action Action)
        {
            Action<bool> caller = active =>
            {
                if (active)
                {
                    GenericEventObject.Instance.AddListener<T>(Action);
                }
                else
                {
                    GenericEventObject.Instance.RemoveListener<T>(Action);
                }
            };

            subscribeCaller += caller;
            caller.Invoke(true);
        }
    }
}
