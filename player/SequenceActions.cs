using SelleNo.Actions;
using SelleNo.Core;
using UnityEngine;

/// <summary>
/// Placeholder content of an effect sequence (the art of the original effects is not in the
/// repository): on entering, starts the sound and particles on its object.
/// </summary>
public class PlayEffectAction : OneShotAction
{
	protected override void OnAction()
	{
		AudioSource sound = GetComponent<AudioSource>();
		if (sound != null)
		{
			sound.Play();
		}
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles != null)
		{
			particles.Play();
		}
	}
}

/// <summary>
/// Placeholder content of a GUI sequence: eases the local scale of target from from to to.
/// </summary>
public class ScaleAction : SimpleCurvedAction<Vector3>
{
	public Transform target;

	protected override Vector3 CurrentValue()
	{
		return target.localScale;
	}

	protected override void ApplyValues(Vector3 pFrom, Vector3 pTo, float pTime)
	{
		target.localScale = Vector3.Lerp(pFrom, pTo, pTime);
	}

	public override float GetContentDuration()
	{
		return 1f;
	}
}
