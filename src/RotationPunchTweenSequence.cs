/*
 * Kicks a transform's rotation away from its resting angles and back. Initialize records the rest
 * pose as Euler angles. PreSequence restores it and picks a random extreme, each step adds the
 * curve value times that extreme, and PostSequence restores the rest pose.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Rotation/Rotation (Punch)")]
public class RotationPunchTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool local = true;
	public Vector3 amplitude = Vector3.zero;

	// Private
	private Vector3 extremeRotation = Vector3.zero;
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
			
			// Scaling a random unit vector by amplitude per axis keeps each component within plus
			// or minus its amplitude: amplitude (0,30,0) gives a y kick of up to 30 degrees either
			// way, with the sign changing per play.
			extremeRotation = Vector3.Scale(amplitude, Random.onUnitSphere);
		}
		
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on RotationPunchTweenSequence {0}.", name));
			return;
		}


		var v = curve.Evaluate(t);

		Quaternion q = Quaternion.Euler(initialRotation + v * extremeRotation);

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
