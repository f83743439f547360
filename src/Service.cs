/*
 * Base of the plain (non-component) services. Instance makes the one object through its private
 * constructor at first use and then calls OnAwake once.
 */
using System;

public abstract class Service<T> where T : Service<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Activator.CreateInstance(typeof(T), true);
                instance.OnAwake();
            }

            return instance;
        }
    }

    public virtual void OnAwake()
    {
    }

    /// <summary>
    /// Reaching this through Instance has already made and woken the service, so a preload only
    /// moves that work to start-up.
    /// </summary>
    public void Preload()
    {
    }
}
