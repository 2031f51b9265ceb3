using UnityEngine;

/* PointOfInterest
 * 
 * Description:
 *		Apply this class to a game object that you want an observer to
 *		pay special attention to. 
 * 
 * Parameters:
 *		radius: How much space around this game object the observer
 *				keeps in view
 *		weight: Controls how much the observer cares about this point
 *				when Observed
 * 
 * Scene Accessed Statically(internally):
 * 		Nothing of interest.
 * 
 * Scene Accessed dynamically(internally):
 * 		Nothing of interest.
 * 
 * Scene Accessed Statically(extenally):
 * 		Nothing of interest.
 * 
 * Scene Accessed dynamically(externally):
 * 		Owned by `Observer`, which can find and update it appropriately.
 * */

public class PointOfInterest : MonoBehaviour {
	
	/// <summary>
	/// Used by Observer as the offset along camera up and right, so the sphere of this size is kept
	/// in frame.
	/// </summary>
	public float radius = 1.0f; // 1 unit around the central pivot, extending from +up to -down, and +left to -right
	
	// Blends the observed point from the observer's focal point (0) to this object's position (1).
	// Values above 1 push the observed point past this object.
	public float weight = 1.0f;

	void OnDrawGizmosSelected(){
		
		// Even in editor it is useful to see in the scene view where
		// Our radius of interest lies.
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, radius);
	}
}
