/*
 * Base of the game's single managers. Instance finds the component in the scene or, when there is
 * none, makes an object for it; a destroyed one is replaced on the next use.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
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
            }

            return instance;
        }
    }

    public virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
