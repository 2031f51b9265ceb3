/*
 * Jitters a transform's rotation around the resting Euler angles recorded at Initialize, drawing
 * new random angles every step scaled by amplitude and the curve value. PreSequence and
 * PostSequence restore the resting rotation.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Rotation/Rotation (Shake)")]
public class RotationShakeTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool local = true;
	public Vector3 amplitude = Vector3.zero;
	
	// Private
	private Vector3 initialRotation = Vector3.zero;

	protected override void Initialize ()
	{
		base.Initialize();
		
		if (target != null)
		{
			initialRotation = local ? target.localRotation.eulerAngles : target.rotation.eulerAngles;
		}
	}
	
	protected override void PreSequence ()
	{
		if (target != null)
		{
			if (local)
			{
				target.localRotation = Quaternion.Euler(initialRotation);
			}
			else
			{
				target.rotation = Quaternion.Euler(initialRotation);
			}
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on RotationShakeTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		// Each axis takes its own random factor in -1..1 on every step, so amplitude (10,0,0) at
		// curve value 0.5 swings x by up to 5 degrees either way while y and z stay at rest.
		Quaternion q = Quaternion.Euler(initialRotation + new Vector3(amplitude.x * v * (Random.value * 2f - 1f), amplitude.y * v * (Random.value * 2f - 1f), amplitude.z * v * (Random.value * 2f - 1f)));

		if (local)
		{
			target.localRotation = q;
		}
		else
		{
			target.rotation = q;
		}
	}

	protected override void PostSequence ()
	{
		if (target != null)
		{
			if (local)
			{
				target.localRotation = Quaternion.Euler(initialRotation);
			}
			else
			{
				target.rotation = Quaternion.Euler(initialRotation);
			}
		}
		
		base.PostSequence();
	}
}
