// Stand-in for Com.LuisPedroFonseca.ProCamera2D (ProCamera2D): EaseType — the easing of a camera size change.
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType
    {
        EaseInOut,
        EaseOut,
        EaseIn,
        Linear,
    }
}
