// Stand-in for UnityEngine (Unity engine): Font (an asset reference, no glyphs) and TextAnchor.
namespace UnityEngine
{
    public class Font : Object
    {
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }
}
