// Stand-in for UnityEngine (Unity engine): Object — names, ids, Instantiate/Destroy and Unity's fake null for destroyed objects.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        private int instanceId;
        private string objectName;
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName ?? string.Empty;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        // Given on first use, so copies made without a constructor get one too.
        public int GetInstanceID()
        {
            if (instanceId == 0)
            {
                instanceId = ++nextInstanceId;
            }

            return instanceId;
        }

        public override string ToString()
        {
            return this == null ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, null, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            EngineHost.DestroyLater(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineHost.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }

            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }

            go.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (go.activeInHierarchy)
                {
                    // Only components are searched, so asking for typeof(GameObject) gives null
                    // here, while Unity can return an active GameObject.
                    Component found = go.FindComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }
    }
}
