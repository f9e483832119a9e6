// Stand-in for Unity's runtime services (UnityEngine): time, input, camera, physics, logging, audio and animation.
// The host drives Input (SetKey, SetMouseButton, mousePosition) between frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, so each frame is 1/50 s of game time; Unity measures deltaTime frame by
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static double timeAsDouble { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            timeAsDouble += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine($"[warning] {message}");
        public static void LogError(object message) => Console.WriteLine($"[error] {message}");
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>A folder that exists; the host or a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DNALaboratory")).FullName;
            set => dataPath = value;
        }

        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; unlike Unity in a built player, nothing shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public enum KeyCode { Escape, E, Q, A, D }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        static bool button, buttonBefore;

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key); else held.Remove(key);
        }

        public static void SetMouseButton(bool down) => button = down;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        /// <summary>
        /// Only button 0 exists here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int index) => index == 0 && button;
        public static bool GetMouseButtonDown(int index) => index == 0 && button && !buttonBefore;
        public static bool GetMouseButtonUp(int index) => index == 0 && !button && buttonBefore;

        /// <summary>Unsmoothed: D gives 1, A -1.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal") throw new ArgumentException($"Input axis {axisName} is not set up");
            return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
        }

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
            buttonBefore = button;
        }

        internal static void Reset()
        {
            held.Clear();
            heldBefore.Clear();
            button = buttonBefore = false;
            mousePosition = Vector3.zero;
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A sphere around the object's position.</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere in front of the ray's origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var c in Engine.Active<SphereCollider>())
            {
                Vector3 toOrigin = ray.origin - c.transform.position;
                float b = Vector3.Dot(toOrigin, ray.direction), disc = b * b - toOrigin.sqrMagnitude + c.radius * c.radius;
                float distance = -b - MathF.Sqrt(MathF.Max(disc, 0));
                if (disc < 0 || distance < 0 || distance >= nearest) continue;
                nearest = distance;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * distance };
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>A plain orthographic projection along the camera's own axes, 100 pixels a unit, on a 1920 x 1080 screen.</summary>
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 100, Width = 1920, Height = 1080;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this takes whichever Camera is
        /// found first, as there are no tags.
        /// </summary>
        public static Camera main => Object.FindFirstObjectByType<Camera>();

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(
            transform.position + transform.rotation * new Vector3((pos.x - Width / 2) / PixelsPerUnit, (pos.y - Height / 2) / PixelsPerUnit, 0),
            transform.forward);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * PixelsPerUnit + Width / 2, local.y * PixelsPerUnit + Height / 2, local.z);
        }
    }

    public class Canvas : Behaviour { }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;

        /// <summary>
        /// Plays no sound; it only prints a line, which callers can read back from the output.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine(FormattableString.Invariant($"[audio] {clip.name} pitch {pitch:0.00} volume {volume:0.00}"));
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
            Console.WriteLine($"[animator] {name} plays {stateName}");
        }
    }
}
