// Stand-in for Spine.Unity (Spine Unity runtime 3.6): [SpineAttachment] — marks a string field that names a Spine attachment.
namespace Spine.Unity
{
    public class SpineAttachment : SpineAttributeBase
    {
        public bool currentSkinOnly;
        public string slotField;

        public SpineAttachment(bool currentSkinOnly = true, string slotField = "")
        {
            this.currentSkinOnly = currentSkinOnly;
            this.slotField = slotField;
        }
    }
}
