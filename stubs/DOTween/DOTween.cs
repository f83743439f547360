// Stand-in for DG.Tweening (DOTween): DOTween — makes sequences and value tweens, kills tweens by target.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Here a tween is matched only by its target, using Equals; DOTween also matches the id
        /// given with SetId.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(targetOrId, complete);
        }

        internal static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener To(Func<Quaternion> getter, Action<Quaternion> setter, Quaternion endValue, float duration)
        {
            return new TweenerCore<Quaternion>(getter, setter, endValue, duration, Quaternion.Slerp, (a, b) => a * b);
        }
    }
}
