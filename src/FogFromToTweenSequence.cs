/*
 * Animates the global fog between two configured settings: each step blends color, exponential
 * density and linear start and end by the curve value, then writes all of them to RenderSettings
 * with fog switched on and the chosen mode applied.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Fog/Fog (From To)")]
public class FogFromToTweenSequence : TweenSequenceBase
{
	// Public
	public FogSettings from;
	public FogSettings to;
	public FogMode fogMode = FogMode.ExponentialSquared;

	[System.Serializable]
	public class FogSettings
	{
		public Color color = Color.white;
		public float exponentialDensity = 1.0f;
		public float linearStart = 0.0f;
		public float linearEnd = 100.0f;
	}
	
	protected override void Tween (float t)
	{
		var v = curve.Evaluate(t);
		// The blend is unclamped, so a curve value of 1.5 taking density from 0 to 1 writes 1.5,
		// past the end setting.
		Color c = from.color + (to.color - from.color) * v;
		float exponentialFog = from.exponentialDensity + (to.exponentialDensity - from.exponentialDensity) * v;
		float linearStart = from.linearStart + (to.linearStart - from.linearStart) * v;
		float linearEnd = from.linearEnd + (to.linearEnd - from.linearEnd) * v;
		
		RenderSettings.fog = true;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogDensity = exponentialFog;
		RenderSettings.fogStartDistance = linearStart;
		RenderSettings.fogEndDistance = linearEnd;
		RenderSettings.fogColor = c;
	}
}
