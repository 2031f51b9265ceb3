using System;
using UnityEngine;

/* Vector3PID
 * 
 * Description:
 * 		The linear components of a PID controller using 3D vectors for everything...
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

[Serializable] public class Vector3PID {
	public float pFactor, iFactor, dFactor;

	Vector3 integral;
	Vector3 lastError;

	public Vector3PID(float pFactor, float iFactor, float dFactor) {
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}

	/// <summary>
	/// timeFrame must be non-zero or the derivative divides by zero; the first call measures the
	/// derivative against a zero error.
	/// </summary>
	public Vector3 Update(Vector3 currentError, float timeFrame) {
		// The integral accumulates without limit and has no reset in this class.
		integral += currentError * timeFrame;
		var derivative = (currentError - lastError) / timeFrame;
		lastError = currentError;
		return currentError * pFactor +
				integral * iFactor + derivative * dFactor;
	}
}
