// Stand-in for Spine (Spine runtime 3.6): AtlasRegion — a region of an atlas page.
namespace Spine
{
    public class AtlasRegion
    {
        public string name;
        public float u, v, u2 = 1f, v2 = 1f;
        public bool rotate;
        public float offsetX, offsetY;
        public int width = 1, height = 1, originalWidth = 1, originalHeight = 1;
    }
}
