// Stands in for UnityEngine.Quaternion (Unity's Euler order Z, X, Y in degrees; internal helpers for the stand-in engine).
namespace UnityEngine
{
    public struct Quaternion
    {
        /// <summary>
        /// These fields and the constructor below are internal in this stub, while Unity's
        /// Quaternion makes x, y, z, w and its constructor public.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotation by z degrees about Z, then x about X, then y about Y (q = qY * qX * qZ).</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Mul(Mul(Axis(0f, 1f, 0f, y), Axis(1f, 0f, 0f, x)), Axis(0f, 0f, 1f, z));
        }

        /// <summary>
        /// This Vector3 overload of Euler is internal here, unlike Unity's public one.
        /// </summary>
        internal static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double h = degrees * Mathf.Deg2Rad * 0.5;
            float s = (float)System.Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(h));
        }

        /// <summary>Euler angles in degrees, each in [0,360), such that Euler(eulerAngles) gives this rotation.</summary>
        internal Vector3 eulerAngles
        {
            // eulerAngles is internal and has only a getter in this stub, while Unity's is public
            // and can also be set to rebuild the rotation.
            get
            {
                Vector3 f = Rotate(this, Vector3.forward);
                Vector3 r = Rotate(this, Vector3.right);
                Vector3 u = Rotate(this, Vector3.up);
                double ex, ey, ez, c = System.Math.Sqrt(f.x * f.x + f.z * f.z);
                ex = System.Math.Atan2(-f.y, c);
                if (c > 1e-4)
                {
                    ey = System.Math.Atan2(f.x, f.z);
                    ez = System.Math.Atan2(r.y, u.y);
                }
                else
                {
                    ey = System.Math.Atan2(-r.z, r.x);
                    ez = 0.0;
                }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        static float Wrap(double radians)
        {
            float d = (float)(radians * (180.0 / System.Math.PI)) % 360f;
            if (d < 0f)
            {
                d += 360f;
            }
            return d >= 359.9999f ? 0f : d + 0f;
        }

        /// <summary>Rotation whose forward is `forward` and whose up lies toward `upwards`; identity (with a warning) for a zero forward.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.sqrMagnitude < 1e-12f)
            {
                Engine.Log("Look rotation viewing vector is zero");
                return identity;
            }
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-10f)
            {
                r = Vector3.Cross(System.Math.Abs(f.y) > 0.9f ? new Vector3(0f, 0f, -f.y) : Vector3.up, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
            float t = m00 + m11 + m22;
            Quaternion q;
            if (t > 0f)
            {
                float s = (float)System.Math.Sqrt(t + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)System.Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)System.Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)System.Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        /// <summary>Spherical interpolation, t clamped to [0,1] (t ≥ 1 gives b).</summary>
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
            double th = System.Math.Acos(dot);
            double sn = System.Math.Sin(th);
            float wa = (float)(System.Math.Sin((1 - t) * th) / sn), wb = (float)(System.Math.Sin(t * th) / sn);
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }

        /// <summary>Normalised linear interpolation along the shorter arc, t clamped to [0,1].</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sb = Dot(a, b) < 0f ? -t : t, sa = 1f - t;
            return Normalize(new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb));
        }

        /// <summary>
        /// Dot is internal here, and so are Normalize and Inverse below; Unity makes all three
        /// public.
        /// </summary>
        internal static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        internal static Quaternion Normalize(Quaternion q)
        {
            float m = (float)System.Math.Sqrt(Dot(q, q));
            return m < 1e-12f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        /// <summary>a * b: b's rotation, then a's.</summary>
        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>q * v: v rotated by q.</summary>
        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
