// Stand-in for the Unity engine: values, time, input, the camera, the log and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x}, {y})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    /// <summary>
    /// A frame lasts 1/60 s of real time; the host counts the frames.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly int untilFrame;

        public WaitForSecondsRealtime(float time)
        {
            // Unity's WaitForSecondsRealtime waits for real elapsed seconds, but this stub fixes a
            // target frame at 60 frames per second, rounded, so 4 s becomes the current frameCount
            // plus 240.
            untilFrame = Time.frameCount + (int)Math.Round(time * 60);
        }
    }

    public enum KeyCode
    {
        A, E, F, S, Z, Space, Escape, UpArrow, DownArrow, Mouse0
    }

    /// <summary>
    /// Reads the keys that the host says are down this frame, and the mouse it last placed.
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !held.Contains(key);

        internal static void Press(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }
    }

    /// <summary>
    /// Stands at z = -10 and maps screen to world one to one.
    /// </summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        /// <summary>
        /// Unity projects the point through the camera's view and position, but this stub only
        /// keeps x and y and subtracts 10 from z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, position.z - 10);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Editor drawing: nothing is drawn here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
