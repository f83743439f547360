/*
 * Base of the services that live on a component. Instance finds the component or makes an object
 * for it, keeps it across scene loads and calls OnAwake once for that component.
 */
using UnityEngine;

public class MonoService<T> : MonoBehaviour where T : MonoService<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                DontDestroyOnLoad(instance.gameObject);
                instance.OnAwake();
            }

            return instance;
        }
    }

    public virtual void OnAwake()
    {
    }

    /// <summary>
    /// Reaching this through Instance has already set the service up, so the base preload has
    /// nothing more to do.
    /// </summary>
    public virtual void Preload()
    {
    }
}
