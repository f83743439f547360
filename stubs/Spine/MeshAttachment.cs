// Stand-in for Spine (Spine runtime 3.6): MeshAttachment — a mesh in a slot, with its region and parent mesh; nothing is drawn.
namespace Spine
{
    public class MeshAttachment : Attachment
    {
        // Internal in the real runtime; the game writes them.
        public float r = 1f, g = 1f, b = 1f, a = 1f;
        public bool inheritDeform;
        public float regionOffsetX, regionOffsetY, regionWidth, regionHeight, regionOriginalWidth, regionOriginalHeight;

        public MeshAttachment(string name) : base(name)
        {
        }

        public string Path { get; set; }

        public object RendererObject { get; set; }

        public float RegionU { get; set; }

        public float RegionV { get; set; }

        public float RegionU2 { get; set; }

        public float RegionV2 { get; set; }

        public bool RegionRotate { get; set; }

        public MeshAttachment ParentMesh { get; set; }

        // Recomputes the UVs for drawing; nothing is drawn here.
        public void UpdateUVs()
        {
        }
    }
}
