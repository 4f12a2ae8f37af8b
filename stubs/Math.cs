// Stand-in for Unity's math types (UnityEngine): Vector3, Quaternion, Mathf and Random, with
// Unity's conventions (left-handed, y up, degrees). Quaternion math is handed to System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 forward => new(0, 0, 1);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
        // Equal when closer than Unity's tolerance.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        // Degrees between the two directions, 0 when either is zero.
        public static float Angle(Vector3 from, Vector3 to)
        {
            var lengths = from.magnitude * to.magnitude;
            return lengths < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1, 1)) * 180 / Math.PI);
        }

        // A critically damped spring that reaches the target in about smoothTime, without overshoot.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            var deltaTime = Time.deltaTime;
            var omega = 2 / Math.Max(0.0001f, smoothTime);
            var k = omega * deltaTime;
            var decay = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k);
            var change = current - target;
            var temp = (currentVelocity + change * omega) * deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            var output = target + (change + temp) * decay;
            if (Dot(target - current, output - target) > 0)
            {
                output = target;
                currentVelocity = zero;
            }
            return output;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(N.Quaternion q)
        {
            (x, y, z, w) = (q.X, q.Y, q.Z, q.W);
        }

        N.Quaternion Numerics => new(x, y, z, w);

        public static Quaternion identity => new(N.Quaternion.Identity);

        // Rotates around z, then x, then y, as Unity does.
        public static Quaternion Euler(Vector3 euler)
        {
            const float radians = (float)Math.PI / 180;
            return new(N.Quaternion.CreateFromYawPitchRoll(euler.y * radians, euler.x * radians, euler.z * radians));
        }

        // Turns z toward forward and y as near to upwards as it can.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            var f = forward.normalized;
            var r = Vector3.Cross(upwards, f).normalized;
            var u = Vector3.Cross(f, r);
            return new(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new(N.Quaternion.Slerp(a.Numerics, b.Numerics, Mathf.Clamp01(t)));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new(N.Quaternion.Inverse(rotation.Numerics));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.Numerics * b.Numerics);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation.Numerics);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static System.Random random = new();

        public static void InitState(int seed)
        {
            // A seed gives System.Random's sequence here, not the numbers Unity's generator yields
            // for that seed.
            random = new System.Random(seed);
        }

        /// <summary>
        /// This stays below 1 here, because NextDouble never returns 1. Unity's Random.value can
        /// return 1.0.
        /// </summary>
        public static float value => (float)random.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
                }
                while (point.sqrMagnitude > 1);
                return point;
            }
        }
    }
}
