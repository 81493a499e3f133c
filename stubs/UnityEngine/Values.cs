// Stand-in for the Unity engine: its values and static helpers, only the members that are called.
using System;

namespace UnityEngine;

/// <summary>
/// Equality here is exact, field by field. Unity's == on Vector3 counts vectors closer than about
/// 1e-5 as equal.
/// </summary>
public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);

    public void Set(float newX, float newY, float newZ) => (x, y, z) = (newX, newY, newZ);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b)
    {
        var d = a - b;
        return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }
}

public record struct Vector2(float x, float y)
{
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color white => new Color(1, 1, 1);
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;

    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Abs(float f) => MathF.Abs(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    /// <summary>
    /// NextDouble never returns 1, so the maximum is never reached here, unlike Unity's inclusive
    /// float Range.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// A fixed 0.02 here, where Unity gives the length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public enum KeyCode { None, E, S, W, UpArrow, DownArrow, RightShift }

// no layers: a mask lets every collider through
public struct LayerMask
{
    public int value;
}

public struct RaycastHit
{
    public Transform transform;
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

public class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent) { }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}
