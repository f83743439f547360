// Stand-in for UnityEngine (Unity engine): Component — a part of a GameObject; its lookups go to the GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Component, this stub has no GetComponents or GetComponentsInParent, so every
    /// lookup it does offer goes through the GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        internal override string GetName()
        {
            return gameObject != null ? gameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (gameObject != null)
            {
                gameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return gameObject.GetComponentInParent(type);
        }
    }
}
