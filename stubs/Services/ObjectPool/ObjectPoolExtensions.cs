// Stand-in for ObjectPoolExtensions (a Unity object-pool asset): Spawn reuses a recycled copy of the prefab or makes one, parented, placed locally and active; Recycle deactivates it.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    private static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    private static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
    private static GameObject root;

    static ObjectPoolExtensions()
    {
        EngineHost.Resetting += () =>
        {
            pooled.Clear();
            spawned.Clear();
        };
    }

    private static Transform Root
    {
        get
        {
            if (root == null)
            {
                root = new GameObject("ObjectPool");
            }

            return root.transform;
        }
    }

    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        List<GameObject> list = Pool(prefab);
        while (list.Count < initialPoolSize)
        {
            GameObject obj = Object.Instantiate(prefab);
            obj.transform.parent = Root;
            obj.SetActive(false);
            list.Add(obj);
        }
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        List<GameObject> list = Pool(prefab);
        GameObject obj = null;
        while (obj == null && list.Count > 0)
        {
            obj = list[0];
            list.RemoveAt(0);
        }

        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
        }

        Transform trans = obj.transform;
        trans.parent = parent;
        trans.localPosition = position;
        trans.localRotation = rotation;
        obj.SetActive(true);
        spawned[obj] = prefab;
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return Spawn(prefab, parent, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
    {
        return Spawn(prefab.gameObject, parent, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position) where T : Component
    {
        return Spawn(prefab.gameObject, parent, position, Quaternion.identity).GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        return Spawn(prefab.gameObject, parent, Vector3.zero, Quaternion.identity).GetComponent<T>();
    }

    /// <summary>
    /// A spawned copy goes back to its prefab's pool, inactive under the pool object; anything the
    /// pool did not spawn is destroyed.
    /// </summary>
    public static void Recycle(this GameObject obj)
    {
        if (spawned.TryGetValue(obj, out GameObject prefab))
        {
            spawned.Remove(obj);
            obj.transform.parent = Root;
            obj.SetActive(false);
            Pool(prefab).Add(obj);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        Recycle(obj.gameObject);
    }

    private static List<GameObject> Pool(GameObject prefab)
    {
        if (!pooled.TryGetValue(prefab, out List<GameObject> list))
        {
            list = new List<GameObject>();
            pooled[prefab] = list;
        }

        return list;
    }
}
