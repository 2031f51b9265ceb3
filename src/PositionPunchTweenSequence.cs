/*
 * Pushes a transform out toward a fixed-length offset and back again. Initialize records the
 * resting position, and PreSequence snaps the target back to it and picks the offset. Each step
 * adds the curve value times that offset, and PostSequence snaps back to rest.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Position/Position (Punch)")]
public class PositionPunchTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool randomizeOnPlay = false;
	public bool local = true;
	public Vector3 direction = Vector3.zero;
	public float magnitude = 1f;

	// Private
	private Vector3 extremePoint = Vector3.zero;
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

			if (randomizeOnPlay)
			{
				// Each axis is drawn within plus or minus its direction component, then normalized
				// and scaled, so magnitude sets the length while the signs vary per play. A zero
				// direction gives a zero offset.
				extremePoint = new Vector3(Random.Range(-direction.x, direction.x), Random.Range(-direction.y, direction.y), Random.Range(-direction.z, direction.z)).normalized * magnitude;
			}
			else
			{
				extremePoint = direction.normalized * magnitude;
			}
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on PositionPunchTweenSequence {0}.", name));
			return;
		}
		
		var v = curve.Evaluate(t);

		// Example: direction (0,2,0) and magnitude 3 give offset (0,3,0), and a curve value of 0.5
		// puts the target 1.5 units up.
		Vector3 p = initialPosition + v * extremePoint;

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
