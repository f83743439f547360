// Stand-in for UnityEngine (Unity engine): GameObject — name, tag, layer, activation and its components, no rendering.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool keepOnLoad;
        internal bool active = true;
        private string objectTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Attach(new Transform());
            if (!asset)
            {
                EngineHost.SceneObjects.Add(this);
            }
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            // Any string is stored as the tag, whereas Unity throws a UnityException when the tag
            // is not defined in the Tag Manager.
            set { objectTag = value; }
        }

        /// <summary>
        /// Any int is kept as the layer, whereas Unity accepts only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool CompareTag(string tag)
        {
            return objectTag == tag;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }

            bool wasLive = activeInHierarchy;
            active = value;
            EngineHost.ActivationChanged(this, wasLive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && FindComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }

            if (componentType == typeof(RectTransform))
            {
                return transform is RectTransform ? null : RectTransform.Replace(transform);
            }

            if (componentType == typeof(Transform))
            {
                return null;
            }

            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + componentType.Name);
                return null;
            }

            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                transform = t;
                components.Insert(0, t);
                return;
            }

            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.Added(behaviour);
            }
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }

            return null;
        }

        public T GetComponent<T>()
        {
            return FindComponent(typeof(T)) is T found ? found : default;
        }

        public Component GetComponent(Type type)
        {
            return FindComponent(type);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentInChildren(typeof(T), includeInactive) is T found ? found : default;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }

            Component found = FindComponent(type);
            for (int i = 0; found == null && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren(type, includeInactive);
            }

            return found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(this, found, includeInactive);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent(typeof(T)) is T found ? found : default;
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component found = t.gameObject.FindComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T match)
                {
                    found.Add(match);
                }
            }
        }

        private static void CollectInChildren<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }

            Collect(go, found);
            foreach (Transform child in go.transform.children)
            {
                CollectInChildren(child.gameObject, found, includeInactive);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                // Only a whole-name match is found here, whereas Unity also reads a name
                // containing '/' as a path through the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }

            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                // A tag that is not defined gives null in this stub, whereas Unity throws a
                // UnityException.
                if (go.objectTag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }

            return null;
        }
    }
}
