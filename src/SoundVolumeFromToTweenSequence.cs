/*
 * Fades an audio source's volume between two configured values; Mathf.Lerp clamps the curve value
 * to 0..1.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Sound/Volume (From To)")]
public class SoundVolumeFromToTweenSequence : TweenSequenceBase
{
	// Public
	public AudioSource target;
	public float from = 0.0f;
	/// <summary>
	/// to has no initializer, so it stays zero until it is set.
	/// </summary>
	public float to;
	
	protected override void PreSequence ()
	{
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
