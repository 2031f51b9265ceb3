using UnityEngine;

/* SkyPlane
 * 
 * Parameters:
 * 		target: The transform associated with this plane.
 * 
 * Accessed Statically(internally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(internally):
 *		Nothing of interest.
 * 
 * Accessed Statically(extenally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		Nothing of interest.
 *		
 * */

public class SkyPlane : MonoBehaviour {
	
	public Transform target;

	void Start () {
	
	}

	void LateUpdate () {
	
	}
}
