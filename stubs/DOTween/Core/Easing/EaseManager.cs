// Stand-in for DG.Tweening.Core.Easing (DOTween): EaseManager — evaluates an ease at a fraction of the duration.
using System;

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        // An ease is In, Out or InOut of one "In" curve: Out mirrors it, InOut joins both halves.
        public static float Evaluate(Ease ease, float t, float overshoot)
        {
            string name = (ease == Ease.Unset ? Ease.OutQuad : ease).ToString();
            if (name.StartsWith("InOut", StringComparison.Ordinal))
            {
                string curve = name.Substring(5);
                return t < 0.5f ? In(curve, t * 2f, overshoot) / 2f : 1f - In(curve, 2f - t * 2f, overshoot) / 2f;
            }

            if (name.StartsWith("Out", StringComparison.Ordinal))
            {
                return 1f - In(name.Substring(3), 1f - t, overshoot);
            }

            return name.StartsWith("In", StringComparison.Ordinal) ? In(name.Substring(2), t, overshoot) : t;
        }

        private static float In(string curve, float t, float overshoot)
        {
            switch (curve)
            {
                case "Sine": return 1f - (float)Math.Cos(t * Math.PI / 2);
                case "Quad": return t * t;
                case "Cubic": return t * t * t;
                case "Quart": return t * t * t * t;
                case "Quint": return t * t * t * t * t;
                case "Expo": return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case "Circ": return 1f - (float)Math.Sqrt(1 - t * t);
                case "Back": return t * t * ((overshoot + 1f) * t - overshoot);
                case "Elastic": return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case "Bounce": return 1f - BounceOut(1f - t);
                default: return t;
            }
        }

        private static float BounceOut(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }

            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }

            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }

            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
