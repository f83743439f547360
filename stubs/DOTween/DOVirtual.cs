// Stand-in for DG.Tweening (DOTween): DOVirtual — a delayed call, in unscaled time unless told otherwise.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence sequence = DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
            sequence.isIndependentUpdate = ignoreTimeScale;
            return sequence;
        }
    }
}
