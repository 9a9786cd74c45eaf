// Stand-in for the Unity engine, written for this project's scripts: the vector maths they use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        /// <summary>
        /// Exact in this stub, unlike Unity, whose == also counts as equal any two vectors that lie
        /// within about 1e-5 of each other.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        // The scripts hand Vector2 and Vector3 to each other freely; z is dropped or taken as 0.
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override bool Equals(object other) => other is Vector2 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00})");
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// As for Vector2, this stub compares exactly, while Unity's == allows a gap of about 1e-5
        /// between the vectors.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        /// <summary>
        /// Critically damped spring toward target, one fixed step of 0.02 s per call; velocity
        /// carries the spring's speed between calls. It never overshoots the target.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            float vx = velocity.x, vy = velocity.y, vz = velocity.z;
            var result = new Vector3(Damp(current.x, target.x, ref vx, smoothTime),
                Damp(current.y, target.y, ref vy, smoothTime), Damp(current.z, target.z, ref vz, smoothTime));
            velocity = new Vector3(vx, vy, vz);
            return result;
        }

        static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float dt = Time.fixedDeltaTime;
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float k = omega * dt;
            // A cheap, close fit of exp(-k), as in the usual game-maths form of this spring.
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float offset = current - target;
            float step = (velocity + omega * offset) * dt;
            velocity = (velocity - omega * step) * decay;
            float result = target + (offset + step) * decay;
            if (offset < 0 == result > target) {
                velocity = 0;
                return target;
            }
            return result;
        }

        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct Color
    {
        /// <summary>
        /// This stub's Color has no alpha channel, unlike Unity's, whose three-argument constructor
        /// sets alpha to 1.
        /// </summary>
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }
}
