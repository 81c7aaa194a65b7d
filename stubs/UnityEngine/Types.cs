// Stand-in for Unity's value types, time, maths and the small engine classes (not to be had here):
// only the members that the game's scripts and the host call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static bool Approximately(float a, float b) { return Math.Abs(a - b) <= 1e-6f * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b))); }
        public static float MoveTowards(float current, float target, float maxDelta)
        { return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Min(Math.Max(t, 0), 1); }
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
        /// <summary>
        /// For negative t this differs from Unity, which first wraps t into 0 to 2×length. With
        /// length 1 and t = -0.5, this returns -0.5 where Unity returns 0.5.
        /// </summary>
        public static float PingPong(float t, float length) { return length - Math.Abs(t % (2 * length) - length); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }

        public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        // Degrees from one direction to the other, counter-clockwise positive.
        public static float SignedAngle(Vector2 from, Vector2 to)
        { return (float)(Math.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * 180 / Math.PI); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
    }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public class Canvas : Component { public static void ForceUpdateCanvases() { } }

    public class Animation : Component
    {
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop, whatever the clip's length, and Play always
        /// returns true. In Unity a clip that does not loop ends by itself, and Play returns false
        /// when nothing can be played.
        /// </summary>
        public bool Play() { return isPlaying = true; }
        /// <summary>
        /// The name is ignored here, while Unity plays the clip of that name.
        /// </summary>
        public bool Play(string animation) { return Play(); }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationClip : Object { public float averageDuration; }

    // Scenes load and unload at once; a coroutine that yields one goes on in the next frame.
    public class AsyncOperation { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() { if (quitting != null) { quitting(); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
