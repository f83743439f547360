// Stand-in for DG.Tweening (DOTween): TweenSettingsExtensions — the chained settings and callbacks of a tween.
namespace DG.Tweening
{
    /// <summary>
    /// DOTween's setters return a null or killed tween untouched; these write to t at once, so a
    /// null tween throws NullReferenceException.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.easeType = ease;
            t.easeOvershoot = overshoot;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetLink<T>(this T t, UnityEngine.GameObject gameObject) where T : Tween
        {
            t.link = gameObject;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        // True: the tween runs on unscaled time.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
