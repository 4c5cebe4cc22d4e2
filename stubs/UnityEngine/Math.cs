// Stand-in for Unity's value types and maths: Vector2, Vector3, Color, Rect, Bounds, Mathf, Random.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 one {
            get { return new Vector2(1, 1); }
        }

        /// <summary>
        /// Length one, or zero for a zero vector.
        /// </summary>
        public Vector2 normalized {
            get {
                float length = (float)Math.Sqrt(x * x + y * y);
                return length > 1e-5f ? new Vector2(x / length, y / length) : zero;
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a)
        {
            return a * d;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size {
            get { return new Vector2(width, height); }
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static float value {
            // Gives [0, 1) from NextDouble, so 1 never comes, unlike Unity's Random.value, which
            // can return 1.
            get { return (float)generator.NextDouble(); }
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static float Range(float min, float max)
        {
            // Because value stays below 1, max is never reached here, while Unity's float Range
            // includes max.
            return min + value * (max - min);
        }

        /// <summary>
        /// max is left out, as in Unity.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
