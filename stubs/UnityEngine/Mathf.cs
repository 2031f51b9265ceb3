// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>Float maths helpers with Unity's semantics (Lerp clamps t, angles in degrees where Unity uses them).</summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		/// <summary>The smallest positive float.</summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float pF) { return (float)Math.Sin(pF); }
		public static float Cos(float pF) { return (float)Math.Cos(pF); }
		public static float Tan(float pF) { return (float)Math.Tan(pF); }
		public static float Asin(float pF) { return (float)Math.Asin(pF); }
		public static float Acos(float pF) { return (float)Math.Acos(pF); }
		public static float Atan(float pF) { return (float)Math.Atan(pF); }
		public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
		public static float Sqrt(float pF) { return (float)Math.Sqrt(pF); }
		public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }
		public static float Exp(float pPower) { return (float)Math.Exp(pPower); }
		public static float Log(float pF) { return (float)Math.Log(pF); }
		public static float Log(float pF, float pBase) { return (float)Math.Log(pF, pBase); }
		public static float Log10(float pF) { return (float)Math.Log10(pF); }

		public static float Abs(float pF) { return Math.Abs(pF); }
		public static int Abs(int pValue) { return Math.Abs(pValue); }
		public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
		public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
		public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
		public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }
		public static float Min(params float[] pValues)
		{
			if (pValues.Length == 0) return 0f;
			float m = pValues[0];
			for (int i = 1; i < pValues.Length; i++) if (pValues[i] < m) m = pValues[i];
			return m;
		}
		public static float Max(params float[] pValues)
		{
			if (pValues.Length == 0) return 0f;
			float m = pValues[0];
			for (int i = 1; i < pValues.Length; i++) if (pValues[i] > m) m = pValues[i];
			return m;
		}

		/// <summary>1 for zero and positive values, -1 for negative ones (Unity never returns 0).</summary>
		public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }

		public static float Round(float pF) { return (float)Math.Round(pF, MidpointRounding.ToEven); }
		public static int RoundToInt(float pF) { return (int)Math.Round(pF, MidpointRounding.ToEven); }
		public static float Floor(float pF) { return (float)Math.Floor(pF); }
		public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
		public static float Ceil(float pF) { return (float)Math.Ceiling(pF); }
		public static int CeilToInt(float pF) { return (int)Math.Ceiling(pF); }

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
		public static float LerpUnclamped(float pFrom, float pTo, float pT) { return pFrom + (pTo - pFrom) * pT; }
		/// <summary>Lerp between angles in degrees along the shortest way round.</summary>
		public static float LerpAngle(float pA, float pB, float pT)
		{
			return pA + DeltaAngle(pA, pB) * Clamp01(pT);
		}
		/// <summary>Where pValue lies between pA and pB, clamped to [0, 1]; 0 when pA == pB.</summary>
		public static float InverseLerp(float pA, float pB, float pValue)
		{
			if (pA == pB) return 0f;
			return Clamp01((pValue - pA) / (pB - pA));
		}
		public static float MoveTowards(float pCurrent, float pTarget, float pMaxDelta)
		{
			if (Math.Abs(pTarget - pCurrent) <= pMaxDelta) return pTarget;
			return pCurrent + Sign(pTarget - pCurrent) * pMaxDelta;
		}
		public static float MoveTowardsAngle(float pCurrent, float pTarget, float pMaxDelta)
		{
			float delta = DeltaAngle(pCurrent, pTarget);
			if (-pMaxDelta < delta && delta < pMaxDelta) return pTarget;
			return MoveTowards(pCurrent, pCurrent + delta, pMaxDelta);
		}
		public static float SmoothStep(float pFrom, float pTo, float pT)
		{
			float t = Clamp01(pT);
			t = t * t * (3f - 2f * t);
			return pFrom + (pTo - pFrom) * t;
		}

		/// <summary>Loops pT into [0, pLength).</summary>
		public static float Repeat(float pT, float pLength)
		{
			return Clamp(pT - Floor(pT / pLength) * pLength, 0f, pLength);
		}
		/// <summary>Goes 0 → pLength → 0 as pT grows.</summary>
		public static float PingPong(float pT, float pLength)
		{
			pT = Repeat(pT, pLength * 2f);
			return pLength - Math.Abs(pT - pLength);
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
