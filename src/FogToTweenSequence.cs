/*
 * Animates the global fog from its current state to a configured target. PreSequence copies the
 * live RenderSettings into a new starting snapshot. Each step then blends toward the target by the
 * curve value and writes color, density, linear range, mode and the fog flag back.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Fog/Fog (To)")]
public class FogToTweenSequence : TweenSequenceBase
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
	
	protected override void PreSequence ()
	{
		// A new object replaces anything assigned to from beforehand, so the tween starts at the
		// fog values current when PreSequence runs.
		from = new FogSettings();
		
		from.color = RenderSettings.fogColor;
		from.exponentialDensity = RenderSettings.fogDensity;
		from.linearStart = RenderSettings.fogStartDistance;
		from.linearEnd = RenderSettings.fogEndDistance;
		
		base.PreSequence();
	}
	
	protected override void Tween (float t)
	{
		var v = curve.Evaluate(t);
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
