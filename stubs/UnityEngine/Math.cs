// Stand-in for Unity's math value types (Vector2, Vector3, Color, Bounds, Mathf, Random, Plane, Ray).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y) { x = _x; y = _y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
        /// <summary>
        /// Compares the floats exactly, unlike Unity, where == on vectors is true for nearly equal
        /// values, so results that are only close compare unequal here.
        /// </summary>
        public static bool operator ==(Vector2 _a, Vector2 _b) { return _a.x == _b.x && _a.y == _b.y; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }

        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }

        public override bool Equals(object _other) { return _other is Vector2 kOther && this == kOther; }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }

    //-------------------------------------------------------------------
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        /// <summary>
        /// Exact comparison here too, while Unity's Vector3 == accepts vectors within a tiny
        /// distance of each other.
        /// </summary>
        public static bool operator ==(Vector3 _a, Vector3 _b) { return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }

        public override bool Equals(object _other) { return _other is Vector3 kOther && this == kOther; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    //-------------------------------------------------------------------
    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        public static bool operator ==(Color _a, Color _b) { return _a.r == _b.r && _a.g == _b.g && _a.b == _b.b && _a.a == _b.a; }
        public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }
        public override bool Equals(object _other) { return _other is Color kOther && this == kOther; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
    }

    //-------------------------------------------------------------------
    public struct Bounds
    {
        Vector3 vCenter;
        Vector3 vExtents;

        public Bounds(Vector3 _center, Vector3 _size) { vCenter = _center; vExtents = _size * 0.5f; }

        public Vector3 center { get { return vCenter; } set { vCenter = value; } }
        public Vector3 size { get { return vExtents * 2f; } }
        public Vector3 min { get { return vCenter - vExtents; } }
        public Vector3 max { get { return vCenter + vExtents; } }

        void SetMinMax(Vector3 _min, Vector3 _max)
        {
            vExtents = (_max - _min) * 0.5f;
            vCenter = _min + vExtents;
        }

        public void Encapsulate(Bounds _bounds)
        {
            Vector3 kMin = min, kMax = max, kOtherMin = _bounds.min, kOtherMax = _bounds.max;
            SetMinMax(new Vector3(Math.Min(kMin.x, kOtherMin.x), Math.Min(kMin.y, kOtherMin.y), Math.Min(kMin.z, kOtherMin.z)),
                      new Vector3(Math.Max(kMax.x, kOtherMax.x), Math.Max(kMax.y, kOtherMax.y), Math.Max(kMax.z, kOtherMax.z)));
        }
    }

    //-------------------------------------------------------------------
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static int RoundToInt(float _value) { return (int)Math.Round(_value, MidpointRounding.ToEven); }
        public static int FloorToInt(float _value) { return (int)Math.Floor(_value); }
        public static float Abs(float _value) { return Math.Abs(_value); }
        public static int Abs(int _value) { return Math.Abs(_value); }
        public static float Min(float _a, float _b) { return Math.Min(_a, _b); }
        public static float Max(float _a, float _b) { return Math.Max(_a, _b); }
        public static float Sin(float _value) { return (float)Math.Sin(_value); }
        public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Math.Clamp(_t, 0f, 1f); }
    }

    //-------------------------------------------------------------------
    public static class Random
    {
        static System.Random gRandom = new System.Random();

        public static int Range(int _min, int _max) { return _max <= _min ? _min : gRandom.Next(_min, _max); }
        /// <summary>
        /// Never returns _max, because NextDouble stays below 1, unlike Unity, whose float Range
        /// can return the maximum.
        /// </summary>
        public static float Range(float _min, float _max) { return _min + (float)gRandom.NextDouble() * (_max - _min); }

        // a fixed sequence, for tests
        public static void InitState(int _seed) { gRandom = new System.Random(_seed); }
    }

    //-------------------------------------------------------------------
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        /// <summary>
        /// The direction is kept as given, unlike Unity, which normalizes it, so GetPoint moves the
        /// distance times the direction's length.
        /// </summary>
        public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction; }

        public Vector3 GetPoint(float _distance) { return origin + direction * _distance; }
    }

    public struct Plane
    {
        Vector3 vNormal;
        float vDistance;

        public Plane(Vector3 _normal, float _distance) { vNormal = _normal; vDistance = _distance; }

        public bool Raycast(Ray _ray, out float _enter)
        {
            float kDot = _ray.direction.x * vNormal.x + _ray.direction.y * vNormal.y + _ray.direction.z * vNormal.z;
            float kStart = _ray.origin.x * vNormal.x + _ray.origin.y * vNormal.y + _ray.origin.z * vNormal.z;
            if (Math.Abs(kDot) < 1e-6f) { _enter = 0f; return false; }
            _enter = -(kStart + vDistance) / kDot;
            return _enter > 0f;
        }
    }
}
