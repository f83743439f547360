// Stand-in for UnityEngine (Unity engine): Behaviour — a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    EngineHost.EnabledChanged(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject.activeInHierarchy; }
        }
    }
}
