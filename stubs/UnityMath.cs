// Stand-in for the Unity engine's maths types: vectors, quaternions, colours, Mathf and Random, with Unity's conventions.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A zero or near-zero direction gives identity here without any message, whereas Unity also
    /// logs that the look rotation viewing vector is zero.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float X, float Y)
        {
            x = X;
            y = Y;
        }

        public static Vector2 operator +(Vector2 A, Vector2 B) => new Vector2(A.x + B.x, A.y + B.y);
        public static Vector2 operator -(Vector2 A, Vector2 B) => new Vector2(A.x - B.x, A.y - B.y);
        public static Vector2 operator *(Vector2 A, float D) => new Vector2(A.x * D, A.y * D);
        public static implicit operator Vector2(Vector3 V) => new Vector2(V.x, V.y);
        public static implicit operator Vector3(Vector2 V) => new Vector3(V.x, V.y, 0);
        public static float Distance(Vector2 A, Vector2 B) => ((Vector3)(A - B)).magnitude;
        public static Vector2 Lerp(Vector2 A, Vector2 B, float T) => A + (B - A) * Mathf.Clamp01(T);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float X, float Y, float Z = 0)
        {
            x = X;
            y = Y;
            z = Z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 A, Vector3 B) => new Vector3(A.x + B.x, A.y + B.y, A.z + B.z);
        public static Vector3 operator -(Vector3 A, Vector3 B) => new Vector3(A.x - B.x, A.y - B.y, A.z - B.z);
        public static Vector3 operator -(Vector3 A) => new Vector3(-A.x, -A.y, -A.z);
        public static Vector3 operator *(Vector3 A, float D) => new Vector3(A.x * D, A.y * D, A.z * D);
        public static Vector3 operator *(float D, Vector3 A) => A * D;
        public static Vector3 operator /(Vector3 A, float D) => new Vector3(A.x / D, A.y / D, A.z / D);
        public static bool operator ==(Vector3 A, Vector3 B) => (A - B).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 A, Vector3 B) => !(A == B);
        public override bool Equals(object Other) => Other is Vector3 V && this == V;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public static float Distance(Vector3 A, Vector3 B) => (A - B).magnitude;
        public static Vector3 Cross(Vector3 A, Vector3 B) => new Vector3(A.y * B.z - A.z * B.y, A.z * B.x - A.x * B.z, A.x * B.y - A.y * B.x);
        public static Vector3 Scale(Vector3 A, Vector3 B) => new Vector3(A.x * B.x, A.y * B.y, A.z * B.z);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float X, float Y, float Z, float W)
        {
            x = X;
            y = Y;
            z = Z;
            w = W;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion A, Quaternion B) => new Quaternion(
            A.w * B.x + A.x * B.w + A.y * B.z - A.z * B.y,
            A.w * B.y + A.y * B.w + A.z * B.x - A.x * B.z,
            A.w * B.z + A.z * B.w + A.x * B.y - A.y * B.x,
            A.w * B.w - A.x * B.x - A.y * B.y - A.z * B.z);

        public static Vector3 operator *(Quaternion Q, Vector3 V)
        {
            Vector3 Axis = new Vector3(Q.x, Q.y, Q.z);
            Vector3 T = Vector3.Cross(Axis, V) * 2;
            return V + T * Q.w + Vector3.Cross(Axis, T);
        }

        // Unity's equality: the rotations match when their dot product is within 1e-6 of 1.
        public static bool operator ==(Quaternion A, Quaternion B) => Dot(A, B) > 1f - 1e-6f;
        public static bool operator !=(Quaternion A, Quaternion B) => !(A == B);
        public override bool Equals(object Other) => Other is Quaternion Q && this == Q;
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public static float Dot(Quaternion A, Quaternion B) => A.x * B.x + A.y * B.y + A.z * B.z + A.w * B.w;
        public static Quaternion Inverse(Quaternion Q) => new Quaternion(-Q.x, -Q.y, -Q.z, Q.w);

        // Degrees, applied around z, then x, then y, as Unity does.
        public static Quaternion Euler(Vector3 Angles)
        {
            Vector3 Half = Angles * (Mathf.Deg2Rad / 2);
            Quaternion X = new Quaternion(Mathf.Sin(Half.x), 0, 0, Mathf.Cos(Half.x));
            Quaternion Y = new Quaternion(0, Mathf.Sin(Half.y), 0, Mathf.Cos(Half.y));
            Quaternion Z = new Quaternion(0, 0, Mathf.Sin(Half.z), Mathf.Cos(Half.z));
            return Y * X * Z;
        }

        public Vector3 eulerAngles
        {
            get
            {
                float M12 = 2 * (y * z - w * x);
                float X = Mathf.Asin(Mathf.Clamp(-M12, -1, 1));
                float Y, Z;
                if (Math.Abs(M12) < 0.99999f)
                {
                    Y = Mathf.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    Z = Mathf.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                else
                {
                    Y = Mathf.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                    Z = 0;
                }
                return new Vector3(Mathf.Repeat(X * Mathf.Rad2Deg, 360), Mathf.Repeat(Y * Mathf.Rad2Deg, 360), Mathf.Repeat(Z * Mathf.Rad2Deg, 360));
            }
        }

        public static Quaternion LookRotation(Vector3 Forward)
        {
            Vector3 F = Forward.normalized;
            // A zero or near-zero direction gives identity here without any message, whereas Unity
            // also logs that the look rotation viewing vector is zero.
            if (F == Vector3.zero)
                return identity;
            Vector3 R = Vector3.Cross(Vector3.up, F).normalized;
            if (R == Vector3.zero)
                R = new Vector3(1, 0, 0);
            Vector3 U = Vector3.Cross(F, R);
            float Trace = R.x + U.y + F.z;
            if (Trace > 0)
            {
                float S = Mathf.Sqrt(Trace + 1) * 2;
                return new Quaternion((U.z - F.y) / S, (F.x - R.z) / S, (R.y - U.x) / S, S / 4);
            }
            if (R.x > U.y && R.x > F.z)
            {
                float S = Mathf.Sqrt(1 + R.x - U.y - F.z) * 2;
                return new Quaternion(S / 4, (U.x + R.y) / S, (F.x + R.z) / S, (U.z - F.y) / S);
            }
            if (U.y > F.z)
            {
                float S = Mathf.Sqrt(1 + U.y - R.x - F.z) * 2;
                return new Quaternion((U.x + R.y) / S, S / 4, (F.y + U.z) / S, (F.x - R.z) / S);
            }
            float L = Mathf.Sqrt(1 + F.z - R.x - U.y) * 2;
            return new Quaternion((F.x + R.z) / L, (F.y + U.z) / L, L / 4, (R.y - U.x) / L);
        }

        public static float Angle(Quaternion A, Quaternion B) => A == B ? 0 : Mathf.Acos(Mathf.Min(Math.Abs(Dot(A, B)), 1)) * 2 * Mathf.Rad2Deg;

        // Lands exactly on To once the angle left is within the step.
        public static Quaternion RotateTowards(Quaternion From, Quaternion To, float MaxDegrees)
        {
            float Left = Angle(From, To);
            if (Left <= MaxDegrees)
                return To;
            float T = MaxDegrees / Left;
            float Cos = Dot(From, To);
            if (Cos < 0)
            {
                To = new Quaternion(-To.x, -To.y, -To.z, -To.w);
                Cos = -Cos;
            }
            float Theta = Mathf.Acos(Mathf.Min(Cos, 1));
            float Sin = Mathf.Sin(Theta);
            float A = Mathf.Sin((1 - T) * Theta) / Sin, B = Mathf.Sin(T * Theta) / Sin;
            return new Quaternion(A * From.x + B * To.x, A * From.y + B * To.y, A * From.z + B * To.z, A * From.w + B * To.w);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float R, float G, float B, float A = 1)
        {
            r = R;
            g = G;
            b = B;
            a = A;
        }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color Lerp(Color A, Color B, float T)
        {
            T = Mathf.Clamp01(T);
            return new Color(A.r + (B.r - A.r) * T, A.g + (B.g - A.g) * T, A.b + (B.b - A.b) * T, A.a + (B.a - A.a) * T);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float X, float Y, float Width, float Height)
        {
            x = X;
            y = Y;
            width = Width;
            height = Height;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180;
        public const float Rad2Deg = 180 / PI;

        public static float Abs(float F) => Math.Abs(F);
        public static float Min(float A, float B) => Math.Min(A, B);
        public static float Max(float A, float B) => Math.Max(A, B);
        public static float Sin(float F) => (float)Math.Sin(F);
        public static float Cos(float F) => (float)Math.Cos(F);
        public static float Asin(float F) => (float)Math.Asin(F);
        public static float Acos(float F) => (float)Math.Acos(F);
        public static float Atan2(float Y, float X) => (float)Math.Atan2(Y, X);
        public static float Sqrt(float F) => (float)Math.Sqrt(F);
        public static float Clamp(float Value, float Min, float Max) => Value < Min ? Min : Value > Max ? Max : Value;
        public static float Clamp01(float Value) => Clamp(Value, 0, 1);
        /// <summary>
        /// The trailing % Length differs from Unity's Repeat, which stops at the clamp and so can
        /// return Length itself. Here that result becomes 0: for T = -1e-8 and Length 360, Floor
        /// gives -1, T + 360 rounds to 360 in float, the clamp keeps 360 and % turns it into 0.
        /// </summary>
        public static float Repeat(float T, float Length) => Clamp(T - (float)Math.Floor(T / Length) * Length, 0, Length) % Length;

        public static float DeltaAngle(float Current, float Target)
        {
            float Delta = Repeat(Target - Current, 360);
            return Delta > 180 ? Delta - 360 : Delta;
        }

        // A critically damped spring towards Target, with the velocity kept by the caller between frames.
        public static float SmoothDamp(float Current, float Target, ref float Velocity, float SmoothTime)
        {
            SmoothTime = Math.Max(0.0001f, SmoothTime);
            float Omega = 2 / SmoothTime;
            float X = Omega * Time.deltaTime;
            float Decay = 1 / (1 + X + 0.48f * X * X + 0.235f * X * X * X);
            float Change = Current - Target;
            float Temp = (Velocity + Omega * Change) * Time.deltaTime;
            Velocity = (Velocity - Omega * Temp) * Decay;
            float Output = Target + (Change + Temp) * Decay;
            if (Target - Current > 0 == Output > Target)
            {
                Output = Target;
                Velocity = 0;
            }
            return Output;
        }

        public static float SmoothDampAngle(float Current, float Target, ref float Velocity, float SmoothTime)
        {
            return SmoothDamp(Current, Current + DeltaAngle(Current, Target), ref Velocity, SmoothTime);
        }
    }

    public static class Random
    {
        static readonly System.Random Source = new System.Random();

        public static int Range(int Min, int Max) => Max > Min ? Source.Next(Min, Max) : Min;
        /// <summary>
        /// The result here is always below Max, since NextDouble is below 1, whereas Unity's float
        /// Range can return either end.
        /// </summary>
        public static float Range(float Min, float Max) => Min + (float)Source.NextDouble() * (Max - Min);
    }
}
