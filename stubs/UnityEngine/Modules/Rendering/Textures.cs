// Stand-in for UnityEngine (Unity engine): Texture, Texture2D, RenderTexture and Graphics — sizes only, no pixels; Blit does nothing.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        internal Texture()
        {
        }

        internal Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public class RenderTexture : Texture
    {
        private RenderTexture()
        {
        }

        private RenderTexture(int width, int height) : base(width, height)
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            // The depthBuffer argument is ignored, and each call makes a new texture; Unity reuses
            // released temporaries from a pool.
            return new RenderTexture(width, height);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }
    }
}
