// Stand-in for UnityEngine (Unity engine): Transform — a real hierarchy with local/world position, rotation, scale and sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent, an ordered child list and local position, rotation and scale. World values
    /// are derived by walking up the parents, and SetParent recomputes the local values so the
    /// world ones stay when asked.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        internal Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 scale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return localPos;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            localPos = value;
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 LossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.LossyScale, scale); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 inParent = localPosition + localRot * Vector3.Scale(scale, position);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(localRot) * (inParent - localPosition), scale);
        }

        private static Vector3 Divide(Vector3 v, Vector3 by)
        {
            return new Vector3(by.x == 0f ? 0f : v.x / by.x, by.y == 0f ? 0f : v.y / by.y, by.z == 0f ? 0f : v.z / by.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
            {
                return;
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale;
            bool wasLive = gameObject.activeInHierarchy;

            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);

            if (worldPositionStays)
            {
                rotation = worldRotation;
                scale = parent == null ? worldScale : Divide(worldScale, parent.LossyScale);
                position = worldPosition;
            }

            EngineHost.ActivationChanged(gameObject, wasLive);
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here; Unity
            // throws its own "Transform child out of bounds" exception.
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(child => child.name == part);
                if (current == null)
                {
                    return null;
                }
            }

            return current;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here, unlike Unity, where SetSiblingIndex also
            // reorders root objects in the scene.
            if (parentTransform == null)
            {
                return;
            }

            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRot = localRot * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        // Like Unity's, the enumerator reads the children by index as it goes.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPos = source.localPos;
            localRot = source.localRot;
            scale = source.scale;
        }
    }
}
