using UnityEngine;

/* PointOfInterestTrigger
 * 
 * Description:
 *		Applied to any game object you wish to temporarily observe when the object has a radius of sight of another object.
 * 
 * Parameters:
 *		pointOfInterest: The point of interest the main observer camera will observe when triggered.
 *		triggeredByName: The name identifier of teh object that must pass within observation radius.
 * 
 * Accessed Statically(internally):
 *		nothing of interest.
 * 
 * Accessed dynamically(internally):
 *	 	Nothing of interest.
 * 
 * Accessed Statically(extenally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 *		 Nothing of interest.
 * 
 * */

public class PointOfInterestTrigger : MonoBehaviour {
	
	public PointOfInterest pointOfInterest; // what POI are we going to use if we trigger
	public string triggeredByName; // an identifier of the objects which are allowed to trip this
	
	/// <summary>
	/// Matches on exact GameObject name, so renamed or cloned objects with a different name never
	/// trigger.
	/// </summary>
	void OnTriggerEnter(Collider other){ // Given other intersects with somewhere in this collider region... look at OnTriggerExit.
		if(other.name == triggeredByName){
			// Observer.main must be set, by an Observer waking before any trigger fires.
			Observer.main.Observe(pointOfInterest);
		}
	}
	
	void OnTriggerExit(Collider other){ // given Other intersects with somewhere outside this collider region... look at OnTriggerEnter.
		if(other.name == triggeredByName){
			// Removes the POI even if something else also observed it, because the Observer keeps
			// no count.
			Observer.main.Ignore(pointOfInterest);
		}
	}
}
