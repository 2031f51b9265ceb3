/*
 * Shared base for curve-driven tweens. It reports duration as the sequence length, and its routine
 * feeds Tween a progress value from 0 to 1 measured in real time. Subclasses only map the curve
 * value onto their target.
 */
using UnityEngine;
using System.Collections;

public abstract class TweenSequenceBase : HelloSequence
{
	// Public
	public AnimationCurve curve = new AnimationCurve();
	public float duration = 1.0f;

	protected override void Initialize ()
	{
		length = duration;
	}

	public override void Rewind ()
	{
	}

	protected override void PreSequence ()
	{
	}

	protected abstract void Tween (float t);
	
	protected override IEnumerator SequenceRoutine ()
	{
		if (duration > 0f)
		{
			Tween(0f);

			float endTime = Time.realtimeSinceStartup + duration;
			while (Time.realtimeSinceStartup <= endTime)
			{
				// Example: duration 2 with 1.5 seconds left gives t = 1 - 0.75 = 0.25. Real time
				// is not affected by Time.timeScale.
				float t = Mathf.Clamp01(1f - (endTime - Time.realtimeSinceStartup) / duration);
				
				Tween(t);
				
				yield return null;
			}
		}

		// This also runs when duration is zero or negative, so the target still lands on its end
		// state.
		Tween(1f);
	}

	protected override void PostSequence ()
	{
	}
	
	protected override void SampleStart ()
	{
		Tween(0f);
	}
	
	protected override void SampleEnd()
	{
		Tween(1f);
	}
}
