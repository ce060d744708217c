// Stand-in of the Unity engine (not the engine): its maths and view types, time, input, screen and
// device, as the game's scripts use them. The game is flat, so rotations turn about z only.
using System;
using System.Collections.Generic;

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

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get { float m = magnitude; return m > 1e-5f ? this * (1f / m) : zero; }
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// This is exact component equality, unlike Unity, whose == also counts nearly equal
        /// vectors as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    }

    /// <summary>
    /// A turn about z by angle degrees.
    /// </summary>
    public struct Quaternion
    {
        internal float angle;

        /// <summary>
        /// The turn that points local up along upwards, seen down forward (the z axis).
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            // Only upwards sets the angle and forward is ignored, unlike Unity, whose LookRotation
            // aims the z axis along forward. For example, upwards (1, 0) gives Atan2(-1, 0), which
            // is -90 degrees.
            return new Quaternion { angle = (float)Math.Atan2(-upwards.x, upwards.y) * Mathf.Rad2Deg };
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            return Math.Abs(Delta(a, b));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion { angle = a.angle + Delta(a, b) * Mathf.Clamp01(t) };
        }

        private static float Delta(Quaternion a, Quaternion b)
        {
            float d = Repeat360(b.angle - a.angle);
            return d > 180f ? d - 360f : d;
        }

        internal static float Repeat360(float degrees)
        {
            float r = degrees % 360f;
            return r < 0f ? r + 360f : r;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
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

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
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

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    /// <summary>
    /// Set by the engine's frame loop: deltaTime is the frame's length scaled by timeScale.
    /// </summary>
    public static class Time
    {
        public static float deltaTime, fixedDeltaTime, timeSinceLevelLoad, realtimeSinceStartup;
        public static float timeScale = 1f;
        internal static float time;
    }

    /// <summary>
    /// Set by the host: the screen positions of the fingers on it, the mouse, and the keys pressed
    /// this frame (cleared after it, as is mouseButtonDown).
    /// </summary>
    public static class Input
    {
        public static readonly List<Vector2> touches = new List<Vector2>();
        public static readonly List<KeyCode> keysDown = new List<KeyCode>();
        public static bool mouseButton, mouseButtonDown;
        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return new Touch { position = touches[index] }; }
        /// <summary>
        /// The button argument is ignored, so every button reads the same state, unlike Unity,
        /// which tracks each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) { return mouseButton; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonDown; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { Escape }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Set by the host and tests: the folder of the save file.
        /// </summary>
        public static string persistentDataPath = ".";

        /// <summary>
        /// This is always LinuxPlayer, whatever the machine, unlike Unity, which reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }

    public enum FullScreenMovieControlMode { Hidden }

    public enum FullScreenMovieScalingMode { AspectFit }

    /// <summary>
    /// The console: errors go to standard error.
    /// </summary>
    public static class Debug
    {
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// The device: it only records the calls.
    /// </summary>
    public static class Handheld
    {
        public static int vibrations;
        public static string movie;

        public static void Vibrate() { vibrations++; }

        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            movie = path;
        }
    }
}
