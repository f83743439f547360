// Stand-in for UnityEngine (Unity engine): Quaternion — rotations with Unity's Euler order (Z, then X, then Y) and degrees.
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * ((double)y * z - (double)w * x);
                double ex, ey, ez;
                if (System.Math.Abs(m12) < 0.999999)
                {
                    ex = System.Math.Asin(-m12);
                    ey = System.Math.Atan2(2.0 * ((double)x * z + (double)w * y), 1.0 - 2.0 * ((double)x * x + (double)y * y));
                    ez = System.Math.Atan2(2.0 * ((double)x * y + (double)w * z), 1.0 - 2.0 * ((double)x * x + (double)z * z));
                }
                else
                {
                    ex = m12 < 0 ? System.Math.PI / 2 : -System.Math.PI / 2;
                    ey = System.Math.Atan2(-2.0 * ((double)x * z - (double)w * y), 1.0 - 2.0 * ((double)y * y + (double)z * z));
                    ez = 0.0;
                }

                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
            set { this = Euler(value); }
        }

        // 0 up to (not including) 360, as Unity reports them.
        private static float Degrees(double radians)
        {
            double degrees = radians * 180.0 / System.Math.PI % 360.0;
            if (degrees < 0)
            {
                degrees += 360.0;
            }

            float result = (float)degrees + 0f;
            return result >= 360f ? 0f : result;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (axis.sqrMagnitude < 1E-10f)
            {
                return identity;
            }

            Vector3 unit = axis.normalized;
            double half = angle * System.Math.PI / 360.0;
            float s = (float)System.Math.Sin(half);
            return new Quaternion(unit.x * s, unit.y * s, unit.z * s, (float)System.Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            // A forward this short gives identity silently here, while Unity, given a zero
            // forward, also logs that the look rotation viewing vector is zero.
            if (forward.sqrMagnitude < 1E-10f)
            {
                return identity;
            }

            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1E-10f)
            {
                r = Vector3.Cross(Mathf.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
            }

            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        // Rotation whose matrix has the columns r, u and f.
        private static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = Mathf.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }

            if (r.x > u.y && r.x > f.z)
            {
                float s = Mathf.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }

            if (u.y > f.z)
            {
                float s = Mathf.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }

            float t = Mathf.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, 0.25f * t, (r.y - u.x) / t);
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float n = Dot(rotation, rotation);
            return n == 0f ? identity : new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            var q = new Quaternion(
                a.x + (sign * b.x - a.x) * t,
                a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t,
                a.w + (sign * b.w - a.w) * t);
            return Normalize(q);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = Dot(a, b);
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }

            if (dot > 0.9995f)
            {
                return Lerp(a, b, t);
            }

            double theta = System.Math.Acos(dot);
            float wa = (float)(System.Math.Sin((1 - t) * theta) / System.Math.Sin(theta));
            float wb = (float)(System.Math.Sin(t * theta) / System.Math.Sin(theta));
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }

        private static Quaternion Normalize(Quaternion q)
        {
            float length = Mathf.Sqrt(Dot(q, q));
            return length < 1E-10f ? identity : new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var u = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 t = Vector3.Cross(u, point) * 2f;
            return point + t * rotation.w + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion a, Quaternion b)
        {
            return Dot(a, b) > 0.999999f;
        }

        public static bool operator !=(Quaternion a, Quaternion b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
