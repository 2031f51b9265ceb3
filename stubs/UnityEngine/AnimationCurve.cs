// Stand-in for the Unity engine, written for this project from the game's callers (not Unity's code).
using System;

namespace UnityEngine
{
	/// <summary>One key of an AnimationCurve: a value at a time with the slopes coming in and going out.</summary>
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float pTime, float pValue) { time = pTime; value = pValue; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float pTime, float pValue, float pInTangent, float pOutTangent)
		{
			time = pTime; value = pValue; inTangent = pInTangent; outTangent = pOutTangent;
		}
	}

	/// <summary>
	/// A curve through keys ordered by time, cubic Hermite between neighbours using the keys' tangents (an infinite
	/// tangent makes a step). Before the first key and after the last one it holds the end values; with no keys it is 0.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] pKeys)
		{
			m_Keys = new Keyframe[0];
			keys = pKeys ?? new Keyframe[0];
		}
		public AnimationCurve() : this(new Keyframe[0]) { }

		/// <summary>A copy of the keys; setting sorts a copy by time.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])Keys().Clone(); }
			set
			{
				Keyframe[] sorted = (Keyframe[])value.Clone();
				Array.Sort(sorted, (pA, pB) => pA.time.CompareTo(pB.time));
				m_Keys = sorted;
			}
		}
		public int length { get { return Keys().Length; } }

		private Keyframe[] Keys() { return m_Keys ?? (m_Keys = new Keyframe[0]); }

		/// <summary>A straight line between the two points.</summary>
		public static AnimationCurve Linear(float pTimeStart, float pValueStart, float pTimeEnd, float pValueEnd)
		{
			float slope = pTimeEnd == pTimeStart ? 0f : (pValueEnd - pValueStart) / (pTimeEnd - pTimeStart);
			return new AnimationCurve(new Keyframe(pTimeStart, pValueStart, 0f, slope), new Keyframe(pTimeEnd, pValueEnd, slope, 0f));
		}
		/// <summary>An S-curve between the two points with flat ends.</summary>
		public static AnimationCurve EaseInOut(float pTimeStart, float pValueStart, float pTimeEnd, float pValueEnd)
		{
			return new AnimationCurve(new Keyframe(pTimeStart, pValueStart, 0f, 0f), new Keyframe(pTimeEnd, pValueEnd, 0f, 0f));
		}

		public float Evaluate(float pTime)
		{
			Keyframe[] k = Keys();
			if (k.Length == 0) return 0f;
			if (pTime <= k[0].time) return k[0].value;
			if (pTime >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (i < k.Length - 2 && pTime >= k[i + 1].time) i++;
			Keyframe a = k[i], b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (pTime - a.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
