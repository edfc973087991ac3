// Stand-in for the Unity engine (not rebuilt): vectors, Mathf, time, input, screen, platform and log,
// with only the members that the scripts in src/ and the start in example/ call. The start sets
// Time, Input, Screen and Application before each frame.
using System;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        // True for approximately equal vectors, as Unity documents.
        public static bool operator ==(Vector2 a, Vector2 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0) {
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion {
    }

    public static class Mathf {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time {
        public static float deltaTime;
    }

    public enum KeyCode { Escape, Mouse1, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input {
        public static Vector3 mousePosition;
        // The stand-in's own: the key held, whether it went down this frame, and a release of button 0.
        public static KeyCode? heldKey;
        public static bool keyWentDown, mouseButtonUp;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
        public static bool GetKey(KeyCode key) => heldKey == key;
        public static bool GetKeyDown(KeyCode key) => keyWentDown && heldKey == key;
    }

    public static class Screen {
        public static int width, height;
    }

    public enum RuntimePlatform { Android }

    public static class Application {
        public static RuntimePlatform platform;
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public class Logger {
        public void LogError(string tag, object message) => Debug.Log(tag + ": " + message);
    }

    public static class Debug {
        public static Logger logger = new Logger();

        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds {
        public WaitForSeconds(float seconds) {
        }
    }
}
