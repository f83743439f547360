// Stand-in for DG.Tweening (DOTween): Tweener — a tween of one value (see DG.Tweening.Core.TweenerCore).
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
    }
}
