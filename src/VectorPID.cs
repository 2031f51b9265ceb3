using System;
using UnityEngine;

/* VectorPID
 * 
 * Description:
 * 		The linear components of a PID controller using single float values for everything...
 *		Uses the format f = (x * p) + (y * i) + (z * d);
 * 
 * Use this class if you need a simple PID controller, or if the
 * variables can't be properly serialized for a component in the Inspector.
 * 
 * Parameters:
 *		pFactor: The scalar for proportional
 *		iFactor: The scalar for integral
 *		dFactor: The scalar for derivative 
 * 
 * Accessed Statically(internally):
 *		nothing of interest
 * 
 * Accessed dynamically(internally):
 *		nothing of interest
 * 
 * Accessed Statically(extenally):
 *		nothing of interest
 * 
 * Accessed dynamically(externally):
 * 		nothing of interest
 *		
 * */

[Serializable] public class VectorPID {
	public float pFactor, iFactor, dFactor;

	/// <summary>
	/// Serialized so the controller state survives Unity serialization, yet hidden from the
	/// Inspector.
	/// </summary>
	[HideInInspector] [SerializeField] private float integral;
	[HideInInspector] [SerializeField] private float derivate;
	[HideInInspector] [SerializeField] private float lastError;

	public VectorPID(float pFactor, float iFactor, float dFactor) {
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}

	/// <summary>
	/// timeFrame of zero makes the derivative infinite or NaN; the first call differentiates
	/// against the stored lastError.
	/// </summary>
	public float Update(float currentError, float timeFrame) {
		integral += currentError * timeFrame;
		derivate = (currentError - lastError) / timeFrame;
		lastError = currentError;
		return currentError * pFactor +
				integral * iFactor + derivate * dFactor;
	}

	/// <summary>
	/// Clears accumulated state so a new run starts without leftover integral or a derivative jump
	/// from the old error.
	/// </summary>
	public void Reset() {
		integral = derivate = lastError = 0.0f;
	}
}
