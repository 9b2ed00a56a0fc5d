// Stands in for Unity's transform and math types (UnityEngine): only what the game's scripts, the
// example and the tests call.
using System;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRef;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentRef;
            set => SetParent(value);
        }

        Vector3 lossyScale => parentRef is null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);

        // The world pose comes from the parent's.
        public Vector3 position
        {
            get => parentRef is null ? localPosition : parentRef.position + parentRef.rotation * Vector3.Scale(parentRef.lossyScale, localPosition);
            set
            {
                if (parentRef is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = Quaternion.Inverse(parentRef.rotation) * (value - parentRef.position), s = parentRef.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentRef is null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 right => rotation * new Vector3(1, 0);

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        // Keeps the world position and rotation.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentRef = newParent;
            position = p;
            rotation = r;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 up => new Vector3(0, 1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        // A critically damped spring that reaches the target in about smoothTime.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, there is no maximum speed and no check against passing
            // the target.
            float omega = 2 / MathF.Max(0.0001f, smoothTime), k = omega * Time.deltaTime;
            float decay = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 change = current - target, push = (velocity + change * omega) * Time.deltaTime;
            velocity = (velocity - push * omega) * decay;
            return target + (change + push) * decay;
        }

        /// <summary>
        /// Only x and y are printed, with two decimals; Unity's also prints z.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    // Turns about the z axis only: the game is 2D.
    public struct Quaternion
    {
        public float z, w;

        public Quaternion(float z, float w)
        {
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 1);

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w * b.z + a.z * b.w, a.w * b.w - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float cos = q.w * q.w - q.z * q.z, sin = 2 * q.w * q.z;
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            float half = MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) / 2;
            return new Quaternion(MathF.Sin(half), MathF.Cos(half));
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);

        /// <summary>
        /// Alpha is left out, which Unity's text includes.
        /// </summary>
        public override string ToString() => $"({r:0.0}, {g:0.0}, {b:0.0})";
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static int Range(int min, int max) => source.Next(min, max);
    }
}
