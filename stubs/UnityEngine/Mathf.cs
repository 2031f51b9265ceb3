// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>Float maths helpers with Unity's semantics (Lerp clamps t, angles in degrees where Unity uses them).</summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float pF) { return (float)Math.Sin(pF); }
		public static float Tan(float pF) { return (float)Math.Tan(pF); }
		public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }

		public static float Abs(float pF) { return Math.Abs(pF); }
		public static int Abs(int pValue) { return Math.Abs(pValue); }
		public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
		public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
		public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

		/// <summary>1 for zero and positive values, -1 for negative ones (Unity never returns 0).</summary>
		public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }

		public static float Floor(float pF) { return (float)Math.Floor(pF); }
		public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }

		public static float Clamp(float pValue, float pMin, float pMax)
		{
			if (pValue < pMin) return pMin;
			if (pValue > pMax) return pMax;
			return pValue;
		}
		public static int Clamp(int pValue, int pMin, int pMax)
		{
			if (pValue < pMin) return pMin;
			if (pValue > pMax) return pMax;
			return pValue;
		}
		public static float Clamp01(float pValue) { return Clamp(pValue, 0f, 1f); }

		/// <summary>Linear interpolation with t clamped to [0, 1].</summary>
		public static float Lerp(float pFrom, float pTo, float pT) { return pFrom + (pTo - pFrom) * Clamp01(pT); }

		/// <summary>Loops pT into [0, pLength).</summary>
		public static float Repeat(float pT, float pLength)
		{
			return Clamp(pT - Floor(pT / pLength) * pLength, 0f, pLength);
		}
		/// <summary>Shortest signed difference between two angles in degrees, in (-180, 180].</summary>
		public static float DeltaAngle(float pCurrent, float pTarget)
		{
			float delta = Repeat(pTarget - pCurrent, 360f);
			if (delta > 180f) delta -= 360f;
			return delta;
		}

		/// <summary>True when the two floats differ by less than a small relative tolerance.</summary>
		public static bool Approximately(float pA, float pB)
		{
			return Math.Abs(pB - pA) < Math.Max(1e-6f * Math.Max(Math.Abs(pA), Math.Abs(pB)), float.Epsilon * 8f);
		}
	}
}
