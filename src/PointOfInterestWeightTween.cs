/*
 * Tweens a point of interest's weight from its value at PreSequence to a target value, using the
 * curve value.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Point Of Interest/Weight (To)")]
public class PointOfInterestWeightTween : TweenSequenceBase
{
	// Public
	public PointOfInterest target;
	public float to = 1.0f;

	// Private
	private float from;
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			from = target.weight;
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on PointOfInterestWeightTween {0}.", name));
			return;
		}
		
		var v = curve.Evaluate(t);
		// The blend is unclamped: going from 0 to 1 with a curve value of 1.2 writes 1.2.
		target.weight = from + (to - from) * v;
	}
}
