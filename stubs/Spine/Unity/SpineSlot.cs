// Stand-in for Spine.Unity (Spine Unity runtime 3.6): [SpineSlot] — marks a string field that names a Spine slot.
namespace Spine.Unity
{
    public class SpineSlot : SpineAttributeBase
    {
    }
}
