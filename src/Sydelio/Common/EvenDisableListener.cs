/*
 * Subscribes on OnEnable and unsubscribes on OnDisable, so re-enabling resubscribes the callback.
 */
namespace Sydelio.Common
{
    public class EvenDisableListener : EventListenerBase
    {
        private void OnEnable()
        {
            subscribeCaller?.Invoke(true);
        }

        private void OnDisable()
        {
            subscribeCaller?.Invoke(false);
        }
    }
}
