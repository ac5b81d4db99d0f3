// Stand-in for the Unity engine (not Unity): the value types the game uses, plain arithmetic.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _x, float _y) { x = _x; y = _y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		/// <summary>
		/// An exact float comparison: Unity's == on vectors counts nearly equal vectors as equal,
		/// so two results that differ only by rounding compare unequal here.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// Exact comparison as well, where Unity's Vector3 == accepts nearly equal vectors.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// This type has no components at all: Unity's identity is (0, 0, 0, 1), and no rotation
		/// can be held here.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	/// <summary>
	/// Translation and scale only: the game builds its GUI matrices with Quaternion.identity.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m11, m22, m03, m13, m23;

		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }

		/// <summary>
		/// _q is ignored, unlike Unity's TRS, which also rotates by it.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 _pos, Quaternion _q, Vector3 _s)
		{
			Matrix4x4 m = new Matrix4x4();
			m.SetTRS(_pos, _q, _s);
			return m;
		}

		public void SetTRS(Vector3 _pos, Quaternion _q, Vector3 _s)
		{
			m00 = _s.x; m11 = _s.y; m22 = _s.z;
			m03 = _pos.x; m13 = _pos.y; m23 = _pos.z;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = a.m00 * b.m00;
			m.m11 = a.m11 * b.m11;
			m.m22 = a.m22 * b.m22;
			m.m03 = a.m00 * b.m03 + a.m03;
			m.m13 = a.m11 * b.m13 + a.m13;
			m.m23 = a.m22 * b.m23 + a.m23;
			return m;
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			return new Vector3(m00 * p.x + m03, m11 * p.y + m13, m22 * p.z + m23);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }

		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public bool Contains(Vector2 p)
		{
			return p.x >= x && p.x < xMax && p.y >= y && p.y < yMax;
		}

		/// <summary>
		/// Unity prints labelled fields, as (x:1.00, y:2.00, width:3.00, height:4.00); this prints
		/// bare numbers in the default float format.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _r, float _g, float _b) : this(_r, _g, _b, 1f) {}
		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Exp(float f) { return (float)Math.Exp(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp01(float f) { return f < 0 ? 0 : (f > 1 ? 1 : f); }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Random
	{
		private static System.Random sRandom = new System.Random();

		/// <summary>
		/// max is never returned here, while Unity's float Range includes it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
		/// <summary>The int form excludes max, as Unity's does.</summary>
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
	}
}
