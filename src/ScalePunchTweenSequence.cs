/*
 * Pushes a transform's local scale out from the resting value recorded at Initialize by the curve
 * value times amplitude. PreSequence and PostSequence restore the resting scale, so each play
 * starts and ends there.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Scale/Scale (Punch)")]
public class ScalePunchTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public Vector3 amplitude = Vector3.zero;
	
	private Vector3 initialScale = Vector3.zero;

	protected override void Initialize ()
	{
		base.Initialize();
		
		if (target != null)
		{
			initialScale = target.localScale;
		}
	}
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			target.localScale = initialScale;
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on ScalePunchTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// Example: initial scale (1,1,1) with amplitude (0.5,0.5,0.5) at curve value 1 gives
		// (1.5,1.5,1.5).
		Vector3 s = initialScale + v * amplitude;
		target.localScale = s;
	}
	
	protected override void PostSequence ()
	{
		if (target != null)
		{
			target.localScale = initialScale;
		}
		
		base.PostSequence();
	}
}
