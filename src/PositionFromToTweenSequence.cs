/*
 * Moves a transform along a straight line between two positions, in local or world space. With
 * isRelative set, the two positions are offsets from where the target sat at Initialize.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Position/Position (From To)")]
public class PositionFromToTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool isRelative = false;
	public bool local = true;
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	// Private
	private Vector3 origin = Vector3.zero;

	protected override void Initialize ()
	{
		if (target != null)
		{
			origin = local ? target.localPosition : target.position;
			
			if (isRelative)
			{
				// from and to are overwritten with absolute positions here: origin (1,0,0) and
				// from (0,2,0) make from (1,2,0) for the rest of the component's life.
				from = origin + from;
				to = origin + to;
			}
		}

		base.Initialize();
	}

	protected override void PreSequence ()
	{
		base.PreSequence();
	}

	protected override void Tween (float t)
	{
		if (target == null)
		{
			Debug.LogWarning(string.Format("Target not assigned on PositionFromToTweenSequence {0}.", name));
			return;
		}
		
		var v = curve.Evaluate(t);

		Vector3 f = from + (to - from) * v;

		if (local)
		{
			target.localPosition = f;
		}
		else
		{
			target.position = f;
		}
	}
}
