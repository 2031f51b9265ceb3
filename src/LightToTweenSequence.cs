/*
 * Tweens a light's color and intensity from their values when PreSequence runs to the configured
 * target, blending by the curve value on each step.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Light/Light (To)")]
public class LightToTweenSequence : TweenSequenceBase
{
	// Public
	public Light lightTarget;
	public LightSettings to;

	// Private
	LightSettings from;

	[System.Serializable]
	public class LightSettings
	{
		public Color color = Color.white;
		public float intensity = 1.0f;
	}

	protected override void PreSequence ()
	{
		// The snapshot is rebuilt on every PreSequence, and Tween reads it, so PreSequence has to
		// run before the first Tween.
		from = new LightSettings();
		
		from.color = lightTarget.color;
		from.intensity = lightTarget.intensity;
		
		base.PreSequence();
	}
	
	protected override void Tween (float t)
	{
		var v = curve.Evaluate(t);
		Color c = from.color + (to.color - from.color) * v;
		float i = from.intensity + (to.intensity - from.intensity) * v;

		lightTarget.color = c;
		lightTarget.intensity = i;
	}
}
