// Stand-in for the Unity engine: input, time, maths and plain values.
using System.Linq;

namespace UnityEngine {
    public struct Touch {
        public Vector2 position;
    }

    public static class Input {
        static Touch[] touches = [];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>For a host: the screen points touched from now on.</summary>
        public static void SetTouches(params Vector2[] positions) =>
            touches = positions.Select(p => new Touch { position = p }).ToArray();
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public static class RectTransformUtility {
        /// <summary>
        /// The camera is ignored and the rect is taken as screen coordinates, whereas Unity
        /// converts the point through the camera.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
            var r = rect.rect;
            return screenPoint.x >= r.x && screenPoint.x <= r.x + r.width &&
                   screenPoint.y >= r.y && screenPoint.y <= r.y + r.height;
        }
    }

    public static class Mathf {
        public static int RoundToInt(float f) => (int) System.Math.Round(f);
        public static float Pow(float f, float p) => (float) System.Math.Pow(f, p);
    }

    public static class Random {
        static readonly System.Random source = new();
        /// <summary>max is left out.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
        /// <summary>
        /// Max is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float) source.NextDouble() * (max - min);
    }

    public struct Vector2(float x, float y) {
        public float x = x, y = y;
    }

    public struct Vector3(float x, float y, float z) {
        public float x = x, y = y, z = z;
    }

    public struct Rect(float x, float y, float width, float height) {
        public float x = x, y = y, width = width, height = height;
    }

    public readonly record struct Color(float r, float g, float b, float a) {
        public static Color yellow => new(1, 1, 0, 1);
        public static Color grey => new(0.5f, 0.5f, 0.5f, 1);
        public static Color gray => grey;
        public static Color white => new(1, 1, 1, 1);
    }

    public enum TextAnchor {
        MiddleCenter
    }
}
