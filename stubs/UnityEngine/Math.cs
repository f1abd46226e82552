// A plain stand-in for the Unity engine, which is not here: its vectors, rotations, colours and
// numbers, with only what the game's scripts call, by Unity's rules.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { return ((Vector3)this).normalized; } }

		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		/// <summary>
		/// Turns the direction through the angle between the two and moves the length linearly.
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float la = a.magnitude, lb = b.magnitude;
			float angle = la > 1e-5f && lb > 1e-5f ? (float)Math.Acos(Mathf.Clamp(Dot(a, b) / (la * lb), -1, 1)) : 0;
			if (angle < 1e-3f || angle > Math.PI - 1e-3f) return Lerp(a, b, t);
			float sin = (float)Math.Sin(angle);
			Vector3 direction = a / la * ((float)Math.Sin((1 - t) * angle) / sin) + b / lb * ((float)Math.Sin(t * angle) / sin);
			return direction * (la + (lb - la) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		/// <summary>Degrees about z, then x, then y.</summary>
		public static Quaternion Euler(Vector3 euler)
		{
			Func<float, double> half = d => d * Math.PI / 360;
			Quaternion qx = new Quaternion((float)Math.Sin(half(euler.x)), 0, 0, (float)Math.Cos(half(euler.x)));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(half(euler.y)), 0, (float)Math.Cos(half(euler.y)));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(half(euler.z)), (float)Math.Cos(half(euler.z)));
			return qy * qx * qz;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			float sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos(Math.Min(1, dot * sign));
			double wa = 1 - t, wb = t;
			if (angle > 1e-4)
			{
				wa = Math.Sin((1 - t) * angle) / Math.Sin(angle);
				wb = Math.Sin(t * angle) / Math.Sin(angle);
			}
			wb *= sign;
			Quaternion q = new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public const float Rad2Deg = 57.29578f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		/// <summary>
		/// Reseeding swaps in a new System.Random, so a given seed replays System.Random's
		/// sequence, which is not the one Unity's own generator gives for that seed.
		/// </summary>
		public static void InitState(int seed) { _random = new System.Random(seed); }
		/// <summary>
		/// NextDouble always stays below 1, so in this stub the float form never returns max,
		/// unlike Unity, whose float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
		/// <summary>The int form leaves max out.</summary>
		public static int Range(int min, int max) { return _random.Next(min, max); }
	}
}
