using UnityEngine;

/* MetaPointOfInterest
 * 
 * Description:
 *		Groups several points of interest so they can be observed or ignored together.
 * 
 * Parameters:
 *		pointsOfInterest: The points of interest in this group.
 * */

public class MetaPointOfInterest : MonoBehaviour {
	
	// Originally, we were going to abstract points of interest in some
	// way where we could have single points, or lines of attention,
	// or spheres of attention. So I made a meta class..
	// 
	// Later in the project this was handy for creating a character of interest that has a more complex
	// POI hierarchy.
	
	public PointOfInterest[] pointsOfInterest = new PointOfInterest[0];
	
}
