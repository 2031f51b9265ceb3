// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 2D vector with Unity's value semantics; converts implicitly to and from Vector3 (z dropped / 0).</summary>
	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float pX, float pY) { x = pX; y = pY; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static float Distance(Vector2 pA, Vector2 pB) { return (pA - pB).magnitude; }
		/// <summary>Linear interpolation with t clamped to [0, 1].</summary>
		public static Vector2 Lerp(Vector2 pA, Vector2 pB, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Vector2(pA.x + (pB.x - pA.x) * pT, pA.y + (pB.y - pA.y) * pT);
		}

		public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
		public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
		public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }
		public static Vector2 operator /(Vector2 pA, float pD) { return new Vector2(pA.x / pD, pA.y / pD); }
		/// <summary>Approximate: true when the vectors are closer than 1e-5.</summary>
		public static bool operator ==(Vector2 pA, Vector2 pB) { return (pA - pB).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 pA, Vector2 pB) { return !(pA == pB); }

		public bool Equals(Vector2 pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y); }
		public override bool Equals(object pOther) { return pOther is Vector2 && Equals((Vector2)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}
}
