// Stand-in for DG.Tweening (DOTween): Ease — the easing curves the game uses.
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        OutQuad,
        InCubic, OutCubic,
        InOutQuint,
        OutBack,
    }
}
