/*
 * Keeps the bound callback subscribed from Awake until this component is destroyed.
 */
namespace Sydelio.Common
{
    public class EventDestroyListener : EventListenerBase
    {
        private void Awake()
        {
            subscribeCaller?.Invoke(true);
        }

        private void OnDestroy()
        {
            subscribeCaller?.Invoke(false);
        }
    }
}
