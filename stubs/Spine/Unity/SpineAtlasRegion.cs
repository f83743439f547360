// Stand-in for Spine.Unity (Spine Unity runtime 3.6): [SpineAtlasRegion] — marks a string field that names an atlas region.
using UnityEngine;

namespace Spine.Unity
{
    public class SpineAtlasRegion : PropertyAttribute
    {
    }
}
