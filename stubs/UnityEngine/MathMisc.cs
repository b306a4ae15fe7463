// Stand-in for Unity's UnityEngine.Mathf, Random, Color, Rect, Ray and Space (headless, deterministic).
using System;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public static class Mathf
	{
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		// Round: halves go to the even number, as Unity documents.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
	}

	// Deterministic: one seeded generator, reseeded by Host.Reset through ResetStatics.
	public static class Random
	{
		const int DefaultSeed = 0;
		/// <summary>
		/// The generator uses a fixed seed, so every run gives the same sequence. Unity seeds its
		/// generator differently each time the player starts.
		/// </summary>
		static System.Random _rng = new System.Random(DefaultSeed);
		internal static void ResetStatics() { _rng = new System.Random(DefaultSeed); }
		// [0, 1] inclusive of both ends.
		public static float value { get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		// The max is excluded; an empty range gives min.
		public static int Range(int min, int max)
		{
			if(max > min) return min + _rng.Next(max - min);
			if(max < min) return min - _rng.Next(min - max);
			return min;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		/// <summary>
		/// Unity's Color.yellow is (1, 0.92, 0.016, 1), while this stub gives (1, 0.9, 0, 1).
		/// </summary>
		public static Color yellow { get { return new Color(1, 0.9f, 0, 1); } }
		public static bool operator ==(Color x, Color y) { return (Vector4)x == (Vector4)y; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
		public override bool Equals(object o) { return o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a); }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray
	{
		Vector3 _origin, _direction;
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
		public Vector3 origin { get { return _origin; } }
		public Vector3 direction { get { return _direction; } }
	}
}
