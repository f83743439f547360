// Stand-in for Spine (Spine runtime 3.6): Slot — a slot's colour and attachment.
using UnityEngine;

namespace Spine
{
    public class Slot
    {
        public float r = 1f, g = 1f, b = 1f, a = 1f;

        public Attachment Attachment { get; set; }

        // SkeletonExtensions.SetColor in the Unity runtime.
        public void SetColor(Color color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = color.a;
        }

        // The placeholder skeleton data gives slots no setup attachment.
        internal void SetToSetupPose()
        {
            r = g = b = a = 1f;
            Attachment = null;
        }
    }
}
