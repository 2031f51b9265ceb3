/*
 * Jitters a transform's local scale around the resting value recorded at Initialize, with a new
 * random offset on each step. PreSequence and PostSequence restore the resting scale.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Scale/Scale (Shake)")]
public class ScaleShakeTweenSequence : TweenSequenceBase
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
			Debug.LogWarning(string.Format("Target not assigned on ScaleShakeTweenSequence {0}.", name));
			return;
		}
		
		var v = curve.Evaluate(t);
		
		// The random unit-sphere point is scaled per axis by amplitude and the curve value, so at
		// curve value 0 the scale sits exactly at rest.
		Vector3 s = initialScale + Vector3.Scale(Random.insideUnitSphere, amplitude * v);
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
