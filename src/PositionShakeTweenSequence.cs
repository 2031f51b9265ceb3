/*
 * Jitters a transform around the resting position recorded at Initialize. Each step adds a new
 * random offset scaled by amplitude and the curve value. PreSequence and PostSequence snap the
 * target back to rest.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Position/Position (Shake)")]
public class PositionShakeTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool local = true;
	public Vector3 amplitude = Vector3.zero;

	// Private
	private Vector3 initialPosition = Vector3.zero;

	protected override void Initialize ()
	{
		base.Initialize();
		
		if (target != null)
		{
			initialPosition = local ? target.localPosition : target.position;
		}
	}
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			if (local)
			{
				target.localPosition = initialPosition;
			}
			else
			{
				target.position = initialPosition;
			}
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on PositionShakeTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// insideUnitSphere is scaled per axis, so amplitude (1,0,0) at curve value 0.5 keeps the
		// offset within half a unit, and only along x.
		Vector3 p = initialPosition + Vector3.Scale(Random.insideUnitSphere, amplitude * v);

		if (local)
		{
			target.localPosition = p;
		}
		else
		{
			target.position = p;
		}
	}
	
	protected override void PostSequence ()
	{
		if (target != null)
		{
			if (local)
			{
				target.localPosition = initialPosition;
			}
			else
			{
				target.position = initialPosition;
			}
		}
		
		base.PostSequence();
	}
}
