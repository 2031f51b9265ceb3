/*
 * Holds chosen world-space axes of position, rotation and scale at the values the object had when
 * it woke, so parent movement on those axes is undone every frame. Awake records the baseline and
 * Update writes the selected components back. Validation reports a missing parent, since without
 * one there is nothing to cancel.
 */
using UnityEngine;
using Hello.Validation;

public class IgnoreParentTransformValues : ValidatableMonoBehaviour
{
	[SerializeField] bool ignorePosX;
	[SerializeField] bool ignorePosY;
	[SerializeField] bool ignorePosZ;

	[SerializeField] bool ignoreRotX;
	[SerializeField] bool ignoreRotY;
	[SerializeField] bool ignoreRotZ;

	[SerializeField] bool ignoreScaleX;
	[SerializeField] bool ignoreScaleY;
	[SerializeField] bool ignoreScaleZ;

	/// <summary>
	/// World position, Euler angles and lossy scale captured in Awake. Every ticked axis is forced
	/// back to these values.
	/// </summary>
	Vector3 startPos;
	Vector3 startRot;
	Vector3 startScale;


	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		if (transform.parent == null) {
			pResultHandler(new ValidationResult { message = "Ignore parent transforms but has no parent", source = this });
		}
	}

	void Awake()
	{
		startPos = transform.position;
		startRot = transform.eulerAngles;
		startScale = transform.lossyScale;
	}

	void Update()
	{
		// Only ticked axes are replaced. For example, with just ignorePosY set, a parent lift of 2
		// units is cancelled while X and Z still follow the parent.
		if (ignorePosX || ignorePosY || ignorePosZ) {
			Vector3 newPos = transform.position;
			if (ignorePosX) {
				newPos.x = startPos.x;
			}
			if (ignorePosY) {
				newPos.y = startPos.y;
			}
			if (ignorePosZ) {
				newPos.z = startPos.z;
			}

			transform.position = newPos;
		}

		if (ignoreRotX || ignoreRotY || ignoreRotZ) {
			Vector3 newRot = transform.eulerAngles;
			if (ignoreRotX) {
				newRot.x = startRot.x;
			}
			if (ignoreRotY) {
				newRot.y = startRot.y;
			}
			if (ignoreRotZ) {
				newRot.z = startRot.z;
			}

			transform.eulerAngles = newRot;
		}

		if (ignoreScaleX || ignoreScaleY || ignoreScaleZ) {
			Vector3 newScale = transform.lossyScale;
			if (ignoreScaleX) {
				newScale.x = startScale.x;
			}
			if (ignoreScaleY) {
				newScale.y = startScale.y;
			}
			if (ignoreScaleZ) {
				newScale.z = startScale.z;
			}

			// Only approximates lossy scale: the per-axis difference is added onto the local
			// scale, which is exact when the parent scale on that axis is 1.
			transform.localScale = transform.localScale + newScale - transform.lossyScale;
		}
	}
}
