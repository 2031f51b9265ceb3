/*
 * Blends a light's color and intensity between two configured settings by the curve value on each
 * step, writing the results straight to the assigned light.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Light/Light (From To)")]
public class LightFromToTweenSequence : TweenSequenceBase
{
	// Public
	public Light lightTarget;
	public LightSettings from;
	public LightSettings to;

	[System.Serializable]
	public class LightSettings
	{
		public Color color = Color.white;
		public float intensity = 1.0f;
	}
	
	protected override void Tween (float t)
	{
		var v = curve.Evaluate(t);
		Color c = from.color + (to.color - from.color) * v;
		// The blend is unclamped, so curve values above 1 push intensity past the end setting.
		float i = from.intensity + (to.intensity - from.intensity) * v;

		lightTarget.color = c;
		lightTarget.intensity = i;
	}
}
