// Stands in for Unity's value types, services and attributes: only the members that the game's scripts
// and its start call.
using System;
using UnityEngine.SceneManagement;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// The components are compared exactly here, whereas Unity's Vector3 equality treats nearly
        /// equal vectors as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 vector && vector == this;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        /// <summary>
        /// Only x and y are printed here, while Unity's Vector3 prints z as well.
        /// </summary>
        public override string ToString() => $"({x:0.#}, {y:0.#})";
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
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);

        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);

        public override bool Equals(object other) => other is Color color && color == this;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString()
        {
            // The four named colours print by name here, while Unity always prints the RGBA form.
            return this == white ? "white" : this == grey ? "grey" : this == green ? "green" : this == red ? "red" : $"RGBA({r}, {g}, {b}, {a})";
        }
    }

    public class Sprite : Object
    {
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The upper bound is left out.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Input
    {
        internal static KeyCode? down;

        public static Vector3 mousePosition { get; internal set; }

        // True in the one frame after the key is pressed.
        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    public static class Time
    {
        /// <summary>
        /// The value here is always a sixtieth of a second, while Unity gives the real time since
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        // Ends the player's run.
        public static void Quit() => Player.quit = true;
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SelectionBaseAttribute : Attribute
    {
    }
}
