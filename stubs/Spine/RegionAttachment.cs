// Stand-in for Spine (Spine runtime 3.6): RegionAttachment — an image in a slot; its scale is kept, nothing is drawn.
namespace Spine
{
    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name)
        {
        }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public object RendererObject { get; set; }

        // Recomputes the vertex offsets for drawing; nothing is drawn here.
        public void UpdateOffset()
        {
        }
    }
}
