/*
 * Moves a transform, in local or world space, from its position at PreSequence to a fixed target
 * position by the curve value.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Position/Position (To)")]
public class PositionToTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool local = true;
	public Vector3 to = Vector3.zero;
	
	// Private
	Vector3 from = Vector3.zero;
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = local ? target.localPosition : target.position;
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on PositionTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// The blend is unclamped, so a curve that overshoots 1 carries the target past to.
		Vector3 p = from + (to - from) * v;

		if (local)
		{
			target.localPosition = p;
		}
		else
		{
			target.position = p;
		}
	}
}
