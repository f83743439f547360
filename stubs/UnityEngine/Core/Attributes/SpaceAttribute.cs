// Stand-in for UnityEngine (Unity engine): SpaceAttribute — inspector spacing, editor display only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute() : this(8f)
        {
        }

        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }
}
