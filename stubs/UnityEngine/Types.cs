// Stand-in for the Unity engine's value types, static services and plain components, not the
// engine: only what the scripts in src/ and the host call.
using System;
using System.Collections.Generic;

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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            var m = d.magnitude;
            return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        // Turns about y to face forward, then tilts about x.
        public static Quaternion LookRotation(Vector3 forward)
        {
            float yaw = MathF.Atan2(forward.x, forward.z) / 2, pitch = MathF.Asin(-forward.y / Math.Max(forward.magnitude, 1e-6f)) / 2;
            return new Quaternion { x = MathF.Cos(yaw) * MathF.Sin(pitch), y = MathF.Sin(yaw) * MathF.Cos(pitch), z = -MathF.Sin(yaw) * MathF.Sin(pitch), w = MathF.Cos(yaw) * MathF.Cos(pitch) };
        }
    }

    public static class Mathf
    {
        // Half rounds to even.
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    /// <summary>
    /// Values are kept only in memory and cleared by Engine.Reset; Unity stores them between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        public static SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        /// <summary>
        /// A fixed 0.02 s per frame, unlike Unity, which measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Debug
    {
        // The player log.
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static bool quit;

        // Stands in for the browser.
        public static void OpenURL(string url) => Console.WriteLine("opens " + url);

        public static void Quit() => quit = true;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type requiredComponent) { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>
        /// Plays nothing in this stub; Unity plays the source's clip.
        /// </summary>
        public void Play() { }
    }

    public class Animation : Behaviour
    {
        public string clip;
        public void Play(string animation) => clip = animation;
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePositionZ = 4, FreezeRotationX = 8, FreezeRotationY = 16, FreezeRotationZ = 32 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component { }
}
