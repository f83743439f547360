// Stand-in for Spine.Unity (Spine Unity runtime 3.6): SpineAttributeBase — base of the inspector pickers for Spine names (no inspector here).
using UnityEngine;

namespace Spine.Unity
{
    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
        public string startsWith = "";
    }
}
