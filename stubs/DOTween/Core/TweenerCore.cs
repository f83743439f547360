// Stand-in for DG.Tweening.Core (DOTween): TweenerCore — tweens a value from what its getter reads at start to the end value, with the ease.
using System;
using DG.Tweening.Core.Easing;

namespace DG.Tweening.Core
{
    public class TweenerCore<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> plus;
        private T startValue;
        private T endValue;

        internal TweenerCore(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> plus)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.plus = plus;
        }

        // The getter is read once, when the tween starts after its delay.
        protected override void Startup()
        {
            startValue = getter();
            if (isRelative)
            {
                endValue = plus(startValue, endValue);
            }
        }

        protected override void Apply(float time)
        {
            float fraction = duration > 0f ? time / duration : 1f;
            setter(lerp(startValue, endValue, EaseManager.Evaluate(easeType, fraction, easeOvershoot)));
        }
    }
}
