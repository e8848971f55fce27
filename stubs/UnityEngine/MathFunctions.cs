// Stand-in for Unity's Mathf, Random (backed by System.Random), AnimationCurve and Keyframe (linear interpolation between keys).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float v) => MathF.Abs(v);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        /// <summary>
        /// Here max is never returned, since NextDouble is below 1; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
        public static int RandomRange(int min, int max) => Range(min, max);
        public static float RandomRange(float min, float max) => Range(min, max);
        public static float value => (float)rng.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, 2 * MathF.PI), r = MathF.Sqrt(value); return new Vector2(MathF.Cos(a) * r, MathF.Sin(a) * r); }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Straight lines between keys here; Unity's curve interpolates using each key's tangents,
        /// so values between keys differ.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
