// Stands in for the Unity engine: vectors, Mathf and Random.
namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static Vector2 zero => new(0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 0 ? this / magnitude : zero;

    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
    public static Vector2 operator /(Vector2 a, Vector2 b) => new(a.x / b.x, a.y / b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3(float x, float y, float z = 0)
{
    public float x = x, y = y, z = z;

    public static Vector3 zero => new(0, 0);
    public static Vector3 up => new(0, 1);
    public static Vector3 down => new(0, -1);
    public static Vector3 left => new(-1, 0);
    public static Vector3 right => new(1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public Vector3 normalized
    {
        get
        {
            float length = MathF.Sqrt(x * x + y * y + z * z);
            return length > 0 ? this * (1 / length) : zero;
        }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Sin(float f) => MathF.Sin(f);
}

public static class Random
{
    static readonly System.Random random = new();

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}
