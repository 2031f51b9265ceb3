/*
 * Blends a transform's local scale between two values. With isRelative set, both values are
 * treated as per-axis multipliers of the scale found at Initialize.
 */
using UnityEngine;

[AddComponentMenu("Hello There/Sequencer/Tween/Scale/Scale (From To)")]
public class ScaleFromToTweenSequence : TweenSequenceBase
{
	// Public
	public Transform target;
	public bool isRelative = false;
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	// Private
	private Vector3 origin = Vector3.zero;

	protected override void Initialize ()
	{
		if (target != null)
		{
			origin = target.localScale;
			
			if (isRelative)
			{
				// from and to are replaced with absolute scales: origin (2,2,2) and from (0.5,1,1)
				// make from (1,2,2).
				from = new Vector3(origin.x * from.x, origin.y * from.y, origin.z * from.z);
				to = new Vector3(origin.x * to.x, origin.y * to.y, origin.z * to.z);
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
			Debug.LogWarning(string.Format("Target not assigned on ScaleFromToTweenSequence {0}.", name));
			return;
		}
		
		var v = curve.Evaluate(t);

		Vector3 s = from + (to - from) * v;
		target.localScale = s;
	}
}
