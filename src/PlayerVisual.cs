/*
 * Finds the character's boost effect object by child name and its Animator on the same object.
 * During validation it asserts that the scale-up, scale-down, scale-to-normal and idle states
 * exist on layer 0. States are only checked when an Animator is found.
 */
using Hello.Validation;
using UnityEngine;

public class PlayerVisual : ValidatableMonoBehaviour
{
	public const string SCALE_UP_STATE = "Truck Scale up";
	public const string SCALE_DOWN_STATE = "Truck Scale Down";
	public const string SCALE_NORMAL_STATE = "Truck Scale From Up to Normal";
	public const string IDLE_STATE = "Idle";
	public const string SCALE_UP_TRIGGER = "ScaleUp";
	public const string SCALE_DOWN_TRIGGER = "ScaleDown";
	public const string SCALE_NORMAL_TRIGGER = "ScaleNormal";
	

	public GameObject boostEffect;
	public Animator playerAnimator;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		Transform tr = this.GetElement<Transform>("*/Boost");
		if(tr != null) {
			boostEffect = tr.gameObject;
		}

		playerAnimator = GetComponent<Animator>();
		if (playerAnimator != null) {
			AssertAnimatorStateExists(playerAnimator, SCALE_UP_STATE, 0);
			AssertAnimatorStateExists(playerAnimator, SCALE_DOWN_STATE, 0);
			AssertAnimatorStateExists(playerAnimator, SCALE_NORMAL_STATE, 0);
			AssertAnimatorStateExists(playerAnimator, IDLE_STATE, 0);
		}
		
	}

}
