// Stand-in for the Unity engine: its values and their maths, handed to System.Numerics.
using NV = System.Numerics.Vector3;
using NQ = System.Numerics.Quaternion;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(NV v) : this(v.X, v.Y, v.Z) { }
        internal NV N => new NV(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float magnitude => N.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.N);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.N / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // The angle between two vectors in degrees
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = from.magnitude * to.magnitude;
            return d < 1e-10f ? 0 : MathF.Acos(Math.Clamp(NV.Dot(from.N, to.N) / d, -1, 1)) * 180 / MathF.PI;
        }

        // Turns current toward target by at most maxRadiansDelta, its length toward target's by at most maxMagnitudeDelta
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float angle = Angle(current, target) * MathF.PI / 180;
            float length = current.magnitude + Math.Clamp(target.magnitude - current.magnitude, -maxMagnitudeDelta, maxMagnitudeDelta);
            if (angle <= maxRadiansDelta)
                return target.normalized * length;
            NQ turn = NQ.CreateFromAxisAngle(NV.Normalize(NV.Cross(current.N, target.N)), maxRadiansDelta);
            return new Vector3(NV.Transform(current.N, turn)).normalized * length;
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        internal Quaternion(NQ q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        internal NQ N => new NQ(x, y, z, w);

        public static Quaternion identity => new Quaternion(NQ.Identity);

        // Rotates z degrees about z, then x about x, then y about y, as Unity does
        public static Quaternion Euler(Vector3 e) => new Quaternion(NQ.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180));

        // The rotation that looks along forward, with its up toward Vector3.up
        public static Quaternion LookRotation(Vector3 forward)
        {
            NV f = NV.Normalize(forward.N), r = NV.Normalize(NV.Cross(NV.UnitY, f)), u = NV.Cross(f, r);
            return new Quaternion(NQ.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(NQ.Inverse(q.N));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(NV.Transform(v.N, q.N));
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color red => new Color(1, 0, 0);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// The same seed gives another sequence here than in Unity, whose generator is a different
        /// algorithm.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);

        // max is left out; Range(a, a) is a
        public static int Range(int min, int max) => min == max ? min : random.Next(min, max);
        /// <summary>
        /// max is never reached here, as NextDouble stays below 1; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        /// <summary>
        /// Always below 1 here, while Unity's value can be 1.
        /// </summary>
        public static float value => (float)random.NextDouble();
    }
}
