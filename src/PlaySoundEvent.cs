/*
 * Plays a footstep effect from the pool found at validation, at this object's current position and
 * rotation.
 */
using UnityEngine;
using Hello.Validation;

public class PlaySoundEvent : ValidatableMonoBehaviour
{
	CalmefenSequenceEffectPool footStepPool;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		footStepPool = this.GetAttribute<CalmefenSequenceEffectPool>("StepEffectPool");
	}

	void PlayFootstep()
	{
		footStepPool.PlayEffectAt(transform.position, transform.rotation);
	}
}
