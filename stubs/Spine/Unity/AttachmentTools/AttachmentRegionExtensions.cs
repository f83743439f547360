// Stand-in for Spine.Unity.Modules.AttachmentTools (Spine Unity runtime 3.6): AttachmentRegionExtensions — sets a region attachment's scale.
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentRegionExtensions
    {
        public static void SetScale(this RegionAttachment regionAttachment, Vector2 scale)
        {
            regionAttachment.ScaleX = scale.x;
            regionAttachment.ScaleY = scale.y;
        }
    }
}
