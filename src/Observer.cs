using UnityEngine;
using System.Collections.Generic;

/* Observer
 * 
 * Description:
 *		An external camera controller which can observe specific points of interest efficiently.
 * 
 * Parameters:
 *		defaultPointsOfInterest: What points in space to observe if there are none given before
 *			the first frame of execution.
 *		viewSettings: Settings affecting the view of the Observer camera
 *		speedSettings: Affects how fast the Observer camera moves to it's target transform
 *		occlusionSettings: What should the Observer not observe through?
 *		zOffsetTest: Offset along the camera's forward axis added to the final position
 * 
 * Accessed Statically(internally):
 *		main: Active camera operator instance in scene
 * 
 * Accessed dynamically(internally):
 *		Nothing of interest.
 * 
 * Accessed Statically(extenally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		currentFocalPoint: (get) The center of the current frustum. Where the camera is guaranteed to be looking
 * 			into if nothing is obscuring. You can use this to linearly interpolate a points of interest list
 * 			if you want a fake Character selection system.
 * 		Various methods for observing and ignoring...
 * 			You can at any point in time change which POIs you wish to observe.
 * 			You can index POI's by their "Unity Path", which is a unique identifier.
 * 		IsObserving: Is it already taking into account this POI in the set?
 * 
 * */

[RequireComponent(typeof(Camera))]
public class Observer : MonoBehaviour {

	/// <summary>
	/// Cached from the required Camera in Awake; every other member reads it, so nothing here may
	/// run before Awake.
	/// </summary>
	private Camera sourceCamera;
	/// <summary>
	/// A struct held by value, so its min/max state persists between frames and is rebuilt by Reset
	/// each follow pass.
	/// </summary>
	private LineFrustum lineFrustum;
 	/// <summary>
 	/// Set in Awake; with several Observers in a scene, the last one to wake wins.
 	/// </summary>
 	public static Observer main {get; private set;}
	public Vector3 currentFocalPoint { get { return sourceCamera.transform.TransformPoint(lineFrustum.GetCurrentCenter()); } } // take the frustum's center in local coordinates and transform to world space.
	
	[System.Serializable] public class ViewSettings {
		public bool lockRotation;
		public Vector3 up = Vector3.up;
	}
 	[System.Serializable] public class SpeedSettings { 
		public float move = 5.0f; 
		public float rotation = 20.0f; 
	}
	[System.Serializable] public class OcclusionSettings {
		public LayerMask occludedBy;
		public float testSphereRadius = 1;
	}

	/// <summary>
	/// Each pushed entry is a whole POI set; PushState starts an empty set, PopState restores the
	/// previous one.
	/// </summary>
	private Stack<List<PointOfInterest>> pointsOfInterestStack = new Stack<List<PointOfInterest>>();
	private List<PointOfInterest> pointsOfInterest = new List<PointOfInterest>();
	public PointOfInterest[] defaultPointsOfInterest;
	public ViewSettings viewSettings;
	public SpeedSettings speedSettings;
	public OcclusionSettings occlusionSettings;
	public float zOffsetTest;

	private Vector3 savedPosition;
	private Quaternion savedRotation;

	/// <summary>
	/// Order matters: the camera must be cached before PopState, because Observe and Snap read POIs
	/// and the camera transform.
	/// </summary>
	void Awake() {
		main = this;
		sourceCamera = this.GetComponent<Camera>();
		
		// With an empty stack this fills the set from defaultPointsOfInterest; that array must not
		// be null or Length throws.
		PopState();
		
		// Lets snap to our default position
		Snap();
	}

	public void PushState() {
		pointsOfInterestStack.Push(pointsOfInterest);
		pointsOfInterest = new List<PointOfInterest>();
	}
	/// <summary>
	/// When the stack is empty the current set is replaced by a fresh default set rather than left
	/// alone.
	/// </summary>
	public void PopState() {
		if(pointsOfInterestStack.Count > 0) {
			pointsOfInterest = pointsOfInterestStack.Pop();
		} else { // instantiate a new set with default POIs
			
			pointsOfInterest = new List<PointOfInterest>();
			
			if(defaultPointsOfInterest.Length != 0) {
				foreach(var p in defaultPointsOfInterest) {
					Observe(p);
				}
			}
		}
	}
	/// <summary>
	/// The final pop leaves the bottom set active, not the defaults.
	/// </summary>
	public void ClearStates() {
		while(pointsOfInterestStack.Count > 0) {
			PopState();
		}
	}

	/// <summary>
	/// Duplicates are ignored, so observing the same POI twice still takes one Ignore to drop it.
	/// </summary>
	public void Observe(PointOfInterest poi) {
		if(!pointsOfInterest.Contains(poi)) {
			pointsOfInterest.Add(poi);
		}
	}
	public void Observe(PointOfInterest[] pois) {
		foreach(var p in pois) {
			Observe(p);
		}
	}
	public void Observe(MetaPointOfInterest mpoi) {
		Observe(mpoi.pointsOfInterest);
	}
	public void Observe(MetaPointOfInterest[] mpois) {
		foreach(var p in mpois) {
			Observe(p);
		}
	}
	/// <summary>
	/// A missing PointOfInterest is added to the object permanently; later Ignore calls do not
	/// remove the component.
	/// </summary>
	public void Observe(GameObject gameObject, float radius = 1.0f, bool overrideExistingPOISettings = false) {
		
		// Lets quickly try and get this game object's point of interest
		PointOfInterest poi = gameObject.GetComponent<PointOfInterest>();
		// If there is none, we'll add one and give it some default settings...
		if(poi == null) {
			poi = gameObject.AddComponent<PointOfInterest>();
			poi.radius = radius;
		} else if(overrideExistingPOISettings) {// else if, there is already one attached;
												// the user wants to override existing POI settings
			poi.radius = radius;
		}
		
		Observe(poi);
	}
	public void Observe(GameObject[] gameObjects, float radius = 1.0f, bool overrideExistingPOISettings = false) {
		foreach(var p in gameObjects) {
			Observe(p, radius, overrideExistingPOISettings);
		}
	}
	public void Observe(string path, float radius = 1.0f, bool overrideExistingPOISettings = false) {
		var p = GameObject.Find(path);
		if(p != null) {
			Observe(p, radius, overrideExistingPOISettings);
		} else {
			Debug.LogWarning(string.Format("Could not find Game Object at: {0}.",path));
		}
	}
	public void Observe(string[] paths, float radius = 1.0f, bool overrideExistingPOISettings = false) {
		foreach(var p in paths) {
			Observe(p, radius, overrideExistingPOISettings);
		}
	}
	
	public void Ignore(PointOfInterest poi) {
		if(IsObserving(poi)) {
			pointsOfInterest.Remove(poi);
		}
	}
	public void Ignore(PointOfInterest[] pois) {
		foreach(var p in pois) {
			Ignore(p);
		}
	}
	public void Ignore(MetaPointOfInterest mpoi) {
		Ignore(mpoi.pointsOfInterest);
	}
	public void Ignore(MetaPointOfInterest[] mpois) {
		foreach(var p in mpois) {
			Ignore(p);
		}
	}
	public void Ignore(GameObject gameObject) {
		if(IsObserving(gameObject)) {
			Ignore(gameObject.GetComponent<PointOfInterest>());
		}
	}
	public void Ignore(GameObject[] gameObjects) {
		foreach(var p in gameObjects) {
			Ignore(p);
		}
	}
	public void Ignore(string path) {
		// Find runs twice here, once inside IsObserving and once for the removal.
		if(IsObserving(path)) {
			Ignore(GameObject.Find(path).GetComponent<PointOfInterest>());
		}
	}
	public void Ignore(string[] paths) {
		foreach(var p in paths) {
			Ignore(p);
		}
	}
	
	public bool IsObserving(PointOfInterest poi) {
		return pointsOfInterest.Contains(poi);
	}
	public bool IsObserving(GameObject gameObject) {
		var poi = gameObject.GetComponent<PointOfInterest>();
		return poi != null && IsObserving(poi);
	}
	public bool IsObserving(string path) {
		// heavy, its a find.
		GameObject gameObject = GameObject.Find(path);
		if(gameObject != null) {
			return IsObserving(gameObject);
		}
		
		Debug.LogWarning(string.Format("Could not find Game Object at: {0}.",path));
		return false;
	}
	
	/// <summary>
	/// Copies the live transform into the saved state first, because FollowPointsOfInterest resets
	/// the transform to the saved values before computing.
	/// </summary>
	public void Snap() {
		// record local state for position and rotation
		savedPosition = sourceCamera.transform.position;
		savedRotation = sourceCamera.transform.rotation;
		
		// now lets find our desired local state but don't move to it.
		FollowPointsOfInterest(true);
	}

	void LateUpdate() {
		FollowPointsOfInterest();
	}
	
	/// <summary>
	/// When snap is true the blend factors are 1, so the camera jumps to the target and no
	/// OnObserver messages are sent.
	/// </summary>
	void FollowPointsOfInterest(bool snap = false) {
		// If there are no points of interest, snapping is useless;
		//		we can't snap back to where we were since we've recorded nothing, but
		//		we can at least stay in that familar position.
		if(pointsOfInterest == null || pointsOfInterest.Count == 0) return;
		
		// one time execution variable assignments to short cut expensive calculations.
		Transform thisTransform = sourceCamera.transform;
		// Restoring the saved transform undoes any offset a receiver of OnObserverOffset applied
		// last frame, so smoothing always starts from the Observer's own pose.
		thisTransform.position = savedPosition;
		thisTransform.rotation = savedRotation;
		var upVector = thisTransform.up;
		var rightVector = thisTransform.right;
		// Read from last frame's frustum, before Reset; POI weights blend toward this point.
		var focalPoint = currentFocalPoint;
		var cameraPosition = thisTransform.position;
		
		if(!snap) SendMessage("OnObserverChange", SendMessageOptions.DontRequireReceiver);
		
		// Lets build a bounding line frustum around our ideals.
		lineFrustum.UpdateForCamera(sourceCamera);
		lineFrustum.Reset();
		for(int p = 0; p < pointsOfInterest.Count; p++) {
			var poi = pointsOfInterest[p];
			// Weight 0 pins the point at the previous focal point, 1 uses the POI position; for
			// example weight 0.5 lands halfway between them.
			var point = Vector3.Lerp(focalPoint,poi.transform.position,poi.weight);
			var radius = poi.radius;
			// Four samples per POI, radius along camera up and right, make the whole radius fit on
			// screen rather than just the pivot.
			lineFrustum.IncludeWorldPoint(point + (upVector * radius), thisTransform);
			lineFrustum.IncludeWorldPoint(point - (upVector * radius), thisTransform);
			lineFrustum.IncludeWorldPoint(point + (rightVector * radius), thisTransform);
			lineFrustum.IncludeWorldPoint(point - (rightVector * radius), thisTransform);
		}
		
		// Clamp the frustum down so that it is inwards ( without this step the lines are overstretched outwards )
		lineFrustum.Clamp();
		var destination = lineFrustum.GetTargetPosition(thisTransform);
		// Read after Clamp, so this is the new frustum centre in world space, not the one read
		// earlier.
		var worldSpaceDestination = currentFocalPoint;
		
		// Calculating an appropriate rotation
		Vector3 direction = Vector3.Normalize(worldSpaceDestination - cameraPosition);
		Quaternion newRotationInfo = Quaternion.LookRotation(direction, viewSettings.up);
		
		// Potential Occlusions - If a thing was between camera and subject within a few units...
		Vector3 desiredGoTo = destination;
 		RaycastHit occlusionTestResultHitInfo;
		Vector3 raycastDir = (destination - worldSpaceDestination).normalized;
		// The sphere radius is subtracted so the cast stops short of the destination; a negative
		// distance gives no hit.
		float raycastDist = Vector3.Distance(destination, worldSpaceDestination) - occlusionSettings.testSphereRadius;
		if(Physics.SphereCast(worldSpaceDestination, occlusionSettings.testSphereRadius,
			raycastDir, out occlusionTestResultHitInfo, raycastDist, occlusionSettings.occludedBy)) {
			// On a hit the camera moves to the hit distance along the ray from the focal point, in
			// front of the occluder.
			desiredGoTo = worldSpaceDestination + raycastDir * occlusionTestResultHitInfo.distance;
		}
		
		// additional user settings to offset the final camera transform
		desiredGoTo += thisTransform.forward * zOffsetTest;
		
		// Set the actual transform values.
		thisTransform.position = Vector3.Lerp(thisTransform.position, desiredGoTo, snap ? 1.0f : Time.smoothDeltaTime * speedSettings.move);
		
		// Optionally have locked rotation movement.
		if(viewSettings.lockRotation == false) {
			// Blend factors are framerate scaled; a factor above 1 is clamped by Lerp and Slerp,
			// so a large time step snaps.
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, newRotationInfo, snap ? 1.0f : Time.smoothDeltaTime * speedSettings.rotation);
		}
		
		// Saved after blending so the next frame continues from here even if a message receiver
		// moves the camera.
		savedPosition = thisTransform.position;
		savedRotation = thisTransform.rotation;

		if(!snap) SendMessage("OnObserverOffset", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDrawGizmos() {
		foreach(var p in pointsOfInterest) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(p.transform.position, p.radius);
		}
	}
	
	private struct LineFrustum {
		
		/* LineFrustum
		 * Purpose: Find the smallest set of bounding planes (lines) to encapsulate multiple sample points in screenspace.
		 * 
		 * The CPU must perform all of these calculations.
		 * 
		 * */
		
		private float minLeft, minRight, minUp, minDown, minDepth; // keep track of how small our frustum can get in line-infinity.
		private float maxLeft, maxRight, maxUp, maxDown, maxDepth; // keep track of how large our frustum can get in line-infinity.

		public Line left; // infinity frustum line clamped onto the left plane of the camera
		public Line right; // infinity frustum line clamped onto the right plane of the camera
		public Line up; // infinity frustum line clamped onto the up plane of the camera
		public Line down; // infinity frustum line clamped onto the down plane of the camera
		
		public void UpdateForCamera(Camera camera) {
			// Slopes of the four frustum edges in camera space: x = constant + z * incline.
			// Horizontal edges scale by aspect; for 60 degrees FOV and aspect 2, tan(30) times 2
			// is about 1.155.
			left.incline = -Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * camera.aspect;
			right.incline = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * camera.aspect;
			up.incline = -Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			down.incline = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public void Reset() {
			// Sentinels so the first included point sets every min and max.
			minLeft = minRight = minUp = minDown = minDepth = float.MaxValue;
			maxLeft = maxRight = maxUp = maxDown = maxDepth = float.MinValue;;
			left.constant = up.constant = 10000;
			right.constant = down.constant = -10000;
		}

		public void IncludeWorldPoint(Vector3 point, Transform cameraTransform) { // In world-space, include this point
			var localSpace = cameraTransform.InverseTransformPoint(point); // change the point from world space to local camera space.
			
			// Shifts the edge line so it passes through the point; the constant becomes x minus
			// incline times z.
			var cachedLeftVal = left.AtPoint(localSpace.z) - localSpace.x;
			minLeft = Mathf.Min(minLeft, left.constant - cachedLeftVal);
			maxLeft = Mathf.Max(maxLeft, left.constant - cachedLeftVal);
			
			var cachedRightVal = right.AtPoint(localSpace.z) - localSpace.x;
			minRight = Mathf.Min(minRight, right.constant - cachedRightVal);
			maxRight = Mathf.Max(maxRight, right.constant - cachedRightVal);
			
			var cachedUpVal = up.AtPoint(localSpace.z) - localSpace.y;
			minUp = Mathf.Min(minUp, up.constant - cachedUpVal);
			maxUp = Mathf.Max(maxUp, up.constant - cachedUpVal);
			
			var cachedDownVal = down.AtPoint(localSpace.z) - localSpace.y;
			minDown = Mathf.Min(minDown, down.constant - cachedDownVal);
			maxDown = Mathf.Max(maxDown, down.constant - cachedDownVal);
			
			minDepth = Mathf.Min(minDepth, localSpace.z);
			maxDepth = Mathf.Max(maxDepth, localSpace.z);
		}

		public void IncludeWorldPoints(Vector3[] points, Transform cameraTransform) {
			foreach(var p in points) {
				IncludeWorldPoint(p,cameraTransform);
			}
		}

		public void Clamp() {
			// Picks the widest extents: leftmost left and rightmost right, topmost up and lowest
			// down, so every sample stays inside.
			left.constant = Mathf.Min(minLeft, maxLeft);
			right.constant = Mathf.Max(minRight, maxRight);
			up.constant = Mathf.Min(minUp, maxUp);
			down.constant = Mathf.Max(minDown, maxDown);
		}

		public Vector3 GetCurrentCenter() {
			float clampedLeft = Mathf.Min(minLeft, maxLeft);
			float clampedRight = Mathf.Max(minRight, maxRight);
			float clampedUp = Mathf.Min(minUp, maxUp);
			float clampedDown = Mathf.Max(minDown, maxDown);

			// Centre lies halfway between the clamped side constants, at the middle of the sampled
			// depth range.
			return new Vector3(Mathf.Lerp(clampedLeft, clampedRight, 0.5f), Mathf.Lerp(clampedUp, clampedDown, 0.5f), Mathf.Lerp(minDepth, maxDepth, 0.5f));
		}

		public Vector3 GetTargetPosition(Transform transform) {
			Vector3 horizontal = transform.right * Mathf.Lerp(left.constant, right.constant, 0.5f);
			Vector3 vertical = transform.up * Mathf.Lerp(up.constant, down.constant, 0.5f);
			Vector3 worldSpaceCenter = transform.position + vertical + horizontal;
			// Moves along forward to where the tighter pair of edges meet, so both horizontal and
			// vertical extents fit.
			return worldSpaceCenter + transform.forward * Mathf.Min(Line.Intersects(left, right), Line.Intersects(down, up));
		}
	}
	
	private struct Line { // Line represents a mathematical line in math
		public float constant; // our DX
		public float incline; // our dy/dx

		public float AtPoint(float pX) {
			return constant + pX * incline;
		}
		
		public static float Intersects(Line a, Line b) { // Line intersections can be determined without searching through the curves.
			// Solves a.constant + z * a.incline = b.constant + z * b.incline for z; parallel lines
			// divide by zero.
			return (a.constant - b.constant) / (b.incline - a.incline);
		}
	}
}
