// Stand-in for DG.Tweening (DOTween): ShortcutExtensions — the Transform and Material tweens, and DOKill, that the game uses.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration), target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position.x, x => target.position = Snap(new Vector3(x, target.position.y, target.position.z), snapping), endValue, duration), target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position.y, y => target.position = Snap(new Vector3(target.position.x, y, target.position.z), snapping), endValue, duration), target);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Target(DOTween.To(() => target.position.z, z => target.position = Snap(new Vector3(target.position.x, target.position.y, z), snapping), endValue, duration), target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            // DOTween's DOLocalMoveY also takes an optional snapping flag; this stub has none.
            return Target(DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration), target);
        }

        // Moves to endValue while hopping numJumps parabolas of jumpPower height.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOJump returns a Sequence and takes a snapping flag; here it is one linear
            // Tweener on a 0 to 1 progress, with the start position read from the getter when the
            // tween starts.
            Vector3 start = Vector3.zero;
            Tweener tween = DOTween.To(() =>
            {
                start = target.position;
                return 0f;
            }, p =>
            {
                float hop = p * numJumps % 1f;
                target.position = start + (endValue - start) * p + Vector3.up * (jumpPower * 4f * hop * (1f - hop));
            }, 1f, duration);
            return Target(tween.SetEase(Ease.Linear), target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DORotate also takes a RotateMode; here the end angles become a Quaternion
            // that is slerped, so the turn always takes the shortest path and never goes past 360
            // degrees.
            return target.DORotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Target(DOTween.To(() => target.rotation, q => target.rotation = q, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Target(DOTween.To(() => target.localScale, s => target.localScale = s, endValue, duration), target);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration), target);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.localScale.z, z => target.localScale = new Vector3(target.localScale.x, target.localScale.y, z), endValue, duration), target);
        }

        // Shakes the local position in the XY plane, each new direction turned about half a turn (± randomness degrees).
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            float angle = UnityEngine.Random.Range(0f, 360f);
            return Shake(target, duration, vibrato, () => target.localPosition, v => target.localPosition = v, () =>
            {
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float radians = angle * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f) * strength;
            });
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10)
        {
            return Shake(target, duration, vibrato, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), () =>
                new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength);
        }

        // vibrato * duration shakes, fading out, then back to where it started.
        private static Tweener Shake(Transform target, float duration, int vibrato, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3> nextOffset)
        {
            Vector3 origin = Vector3.zero;
            Vector3 offset = Vector3.zero;
            int steps = Math.Max(1, (int)(vibrato * duration));
            int step = -1;
            Tweener tween = DOTween.To(() =>
            {
                origin = getter();
                return 0f;
            }, p =>
            {
                if (p >= 1f)
                {
                    setter(origin);
                    return;
                }

                if ((int)(p * steps) != step)
                {
                    step = (int)(p * steps);
                    offset = nextOffset() * (1f - p);
                }

                setter(origin + offset);
            }, 1f, duration);
            return Target(tween.SetEase(Ease.Linear), target);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return Target(DOTween.To(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration), target);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        internal static T Target<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        private static Vector3 Snap(Vector3 value, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
        }
    }
}
