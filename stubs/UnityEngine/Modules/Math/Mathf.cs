// Stand-in for UnityEngine (Unity engine): Mathf — float maths as Unity computes it (Round and RoundToInt round half to even).
namespace UnityEngine
{
    /// <summary>
    /// A static class in this stub, whereas Unity's Mathf is a struct; calls to its static members
    /// read the same in both.
    /// </summary>
    public static class Mathf
    {
        public const float PI = 3.14159274f;
        public const float Deg2Rad = PI / 180f;

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float Sin(float f)
        {
            return (float)System.Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)System.Math.Cos(f);
        }

        public static float Atan(float f)
        {
            return (float)System.Math.Atan(f);
        }

        public static float Sqrt(float f)
        {
            return (float)System.Math.Sqrt(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)System.Math.Pow(f, p);
        }

        public static float Ceil(float f)
        {
            return (float)System.Math.Ceiling(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)System.Math.Ceiling(f);
        }

        public static float Round(float f)
        {
            return (float)System.Math.Round(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)System.Math.Round(f);
        }

        // Unity's critically damped spring, with maxSpeed = Infinity and deltaTime = Time.deltaTime.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float deltaTime = Time.deltaTime;
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float originalTo = target;
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (originalTo - current > 0f == output > originalTo)
            {
                output = originalTo;
                currentVelocity = (output - originalTo) / deltaTime;
            }

            return output;
        }
    }
}
