/*
 * Tweens a transform's local scale from its value at PreSequence to a target scale by the curve
 * value.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Scale/Scale (To)")]
public class ScaleToTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public Vector3 to = Vector3.zero;
	
	// Private
	private Vector3 from = Vector3.zero;
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = target.localScale;
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on ScaleTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// The blend is unclamped, so a curve overshooting 1 scales the target past to.
		Vector3 s = from + (to - from) * v;
		target.localScale = s;
	}
}
