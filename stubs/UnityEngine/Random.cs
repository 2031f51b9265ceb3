// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Pseudo-random numbers from a seeded System.Random. The seed starts at 0, so a run is repeatable; setting
	/// seed restarts the sequence.
	/// </summary>
	public static class Random
	{
		private static int _seed;
		private static System.Random _rng = new System.Random(0);

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_rng = new System.Random(value);
			}
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); } }

		/// <summary>A float in [pMin, pMax], both ends included.</summary>
		public static float Range(float pMin, float pMax) { return pMin + (pMax - pMin) * value; }

		/// <summary>An int in [pMin, pMax): the upper bound is excluded. pMin when the range is empty.</summary>
		public static int Range(int pMin, int pMax)
		{
			if (pMax == pMin) return pMin;
			if (pMax > pMin) return (int)(pMin + (long)(_rng.NextDouble() * ((long)pMax - pMin)));
			// Reversed bounds: a value in (pMax, pMin].
			return (int)(pMin - (long)(_rng.NextDouble() * ((long)pMin - pMax)));
		}

		/// <summary>A point in the unit ball, uniformly.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Signed(), Signed(), Signed());
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		/// <summary>A point on the unit sphere, uniformly.</summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Signed(), Signed(), Signed());
					float sqr = p.sqrMagnitude;
					if (sqr <= 1f && sqr > 1e-6f) return p / (float)Math.Sqrt(sqr);
				}
			}
		}

		private static float Signed() { return (float)(_rng.NextDouble() * 2.0 - 1.0); }
	}
}
