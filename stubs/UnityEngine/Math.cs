// Stand-in for the Unity engine: the vector, rotation and number types that the game's scripts use.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        /// <summary>Turns about z, then x, then y, by the given degrees, as Unity does.</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            float cx = Mathf.Cos(euler.x * Mathf.Deg2Rad / 2), sx = Mathf.Sin(euler.x * Mathf.Deg2Rad / 2);
            float cy = Mathf.Cos(euler.y * Mathf.Deg2Rad / 2), sy = Mathf.Sin(euler.y * Mathf.Deg2Rad / 2);
            float cz = Mathf.Cos(euler.z * Mathf.Deg2Rad / 2), sz = Mathf.Sin(euler.z * Mathf.Deg2Rad / 2);
            return new Quaternion(sx * cy * cz + cx * sy * sz, cx * sy * cz - sx * cy * sz,
                cx * cy * sz - sx * sy * cz, cx * cy * cz + sx * sy * sz);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(System.Math.PI / 180);
        public const float Rad2Deg = (float)(180 / System.Math.PI);
        public static float Sqrt(float f) => System.MathF.Sqrt(f);
        public static float Atan2(float y, float x) => System.MathF.Atan2(y, x);
        public static float Cos(float f) => System.MathF.Cos(f);
        public static float Sin(float f) => System.MathF.Sin(f);
        public static float Abs(float f) => System.MathF.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (random.Next((1 << 24) + 1) / (float)(1 << 24));

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
