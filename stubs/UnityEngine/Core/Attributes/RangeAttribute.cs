// Stand-in for UnityEngine (Unity engine): RangeAttribute — an inspector slider, editor display only.
namespace UnityEngine
{
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
