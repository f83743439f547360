// Stand-in for UnityEngine (Unity engine): TooltipAttribute — an inspector hint, editor display only.
namespace UnityEngine
{
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }
}
