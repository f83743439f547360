/*
 * Sets the target frame rate and starts the chosen service preloads when the component starts.
 * Inspector flags pick which of Firebase, remote config and ads are preloaded, in that order.
 * Subclasses add their startup work in OnStart.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public class BaseServicePreload : MonoBehaviour
    {
        [SerializeField]
        protected bool preloadAds;
        [SerializeField]
        protected bool preloadFirebase; 
        [SerializeField]
        protected bool preloadRemoteConfig;
        [SerializeField]
        protected int targetFps = 60;

        protected virtual void OnStart()
        {
        }

        protected void Start()
        {
            // A zero or negative targetFps leaves the default frame rate unchanged.
            if (targetFps > 0)
            {
                Application.targetFrameRate = targetFps;
            }

            if (preloadFirebase)
            {
                MonoService<FirebaseService>.Instance.Preload();
            }

            if (preloadRemoteConfig)
            {
                MonoService<RemoteConfig>.Instance.Preload();
            }

            if (preloadAds)
            {
                Service<Ads>.Instance.Preload();
            }

            // Runs after all chosen preloads were started, so subclass code can rely on that
            // order.
            OnStart();
        }
    }
}
