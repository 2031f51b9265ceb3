// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>An RGBA colour with float channels (nominally 0..1); arithmetic is per channel and unclamped.</summary>
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }

		#region Named colours
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		#endregion

		/// <summary>Per-channel linear interpolation with t clamped to [0, 1].</summary>
		public static Color Lerp(Color pA, Color pB, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Color(pA.r + (pB.r - pA.r) * pT, pA.g + (pB.g - pA.g) * pT, pA.b + (pB.b - pA.b) * pT, pA.a + (pB.a - pA.a) * pT);
		}

		public static Color operator +(Color pA, Color pB) { return new Color(pA.r + pB.r, pA.g + pB.g, pA.b + pB.b, pA.a + pB.a); }
		public static Color operator -(Color pA, Color pB) { return new Color(pA.r - pB.r, pA.g - pB.g, pA.b - pB.b, pA.a - pB.a); }
		public static Color operator *(Color pA, float pB) { return new Color(pA.r * pB, pA.g * pB, pA.b * pB, pA.a * pB); }
		/// <summary>Approximate, like the vectors.</summary>
		public static bool operator ==(Color pA, Color pB)
		{
			Color d = pA - pB;
			return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-10f;
		}
		public static bool operator !=(Color pA, Color pB) { return !(pA == pB); }

		public bool Equals(Color pOther) { return r.Equals(pOther.r) && g.Equals(pOther.g) && b.Equals(pOther.b) && a.Equals(pOther.a); }
		public override bool Equals(object pOther) { return pOther is Color && Equals((Color)pOther); }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
