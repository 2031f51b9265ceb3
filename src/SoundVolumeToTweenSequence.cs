/*
 * Fades an audio source's volume from its level at PreSequence to a target level. Mathf.Lerp
 * clamps the curve value, so the volume stays between the two.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Sound/Volume (To)")]
public class SoundVolumeToTweenSequence : TweenSequenceBase
{
	// Public
	public AudioSource target;
	public float to;
	
	// Private
	float from = 0.0f;
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = target.volume;
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on SoundVolumeToTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);
		
		float p = Mathf.Lerp(from, to, v);
		
		target.volume = p;
	}
}
