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
                case "Quint": return t * t * t * t * t;
                case "Back": return t * t * ((overshoot + 1f) * t - overshoot);
                default: return t;
            }
        }
    }
}
