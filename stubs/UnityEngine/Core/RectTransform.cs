// Stand-in for UnityEngine (Unity engine): RectTransform — anchors, pivot and size laid out against the parent's rect, no drawing.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 anchored = Vector2.zero;
        private Vector2 size = new Vector2(100f, 100f);
        private Vector2 min = new Vector2(0.5f, 0.5f);
        private Vector2 max = new Vector2(0.5f, 0.5f);
        private Vector2 pivotPoint = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return anchored; }
            set { anchored = value; }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        public Vector2 anchorMin
        {
            get { return min; }
            set { min = value; }
        }

        public Vector2 anchorMax
        {
            get { return max; }
            set { max = value; }
        }

        public Vector2 pivot
        {
            get { return pivotPoint; }
            set { pivotPoint = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchored - Vector2.Scale(size, pivotPoint); }
            set
            {
                Vector2 change = value - offsetMin;
                size -= change;
                anchored += Vector2.Scale(change, Vector2.one - pivotPoint);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchored + Vector2.Scale(size, Vector2.one - pivotPoint); }
            set
            {
                Vector2 change = value - offsetMax;
                size += change;
                anchored += Vector2.Scale(change, pivotPoint);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 full = size + Vector2.Scale(ParentRect.size, max - min);
                return new Rect(-Vector2.Scale(pivotPoint, full), full);
            }
        }

        private Rect ParentRect
        {
            get { return parentTransform is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        // Where the anchored position is measured from, in the parent's space.
        private Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 anchorAtPivot = min + Vector2.Scale(max - min, pivotPoint);
                return p.position + Vector2.Scale(p.size, anchorAtPivot);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 xy = AnchorReference + anchored;
            return new Vector3(xy.x, xy.y, localPos.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            anchored = new Vector2(value.x, value.y) - AnchorReference;
            localPos = new Vector3(0f, 0f, value.z);
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                anchored = r.anchored;
                size = r.size;
                min = r.min;
                max = r.max;
                pivotPoint = r.pivotPoint;
            }
        }

        // Unity swaps a GameObject's Transform for a RectTransform when one is added.
        internal static RectTransform Replace(Transform old)
        {
            var rect = new RectTransform();
            rect.CopyFrom(old);
            rect.gameObject = old.gameObject;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            }

            foreach (Transform child in old.children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }

            rect.localPosition = old.localPosition;
            GameObject go = old.gameObject;
            go.components[0] = rect;
            go.transform = rect;
            old.destroyed = true;
            return rect;
        }
    }
}
