using UnityEngine;
using TrafficUtils;
using Hello.Validation;

/* Chunk
 * 
 * Description:
 * 		Provides an anchoring system for further chunk definitions.
 * 		`Chunk` is abstract; concrete chunk types derive from it.
 * 
 * Parameters:
 *		startAnchor: The beginning of this chunk's volume and articulation.
 *		endAnchor: The ending of this chunk's volume and articulation.
 * 
 * Accessed Statically(internally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(internally):
 *		Nothing of interest.
 * 
 * Accessed Statically(externally):
 * 		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		Nothing of interest.
 * */

public abstract class Chunk : ValidatableMonoBehaviour {
	
	public Transform startAnchor;
	public Transform endAnchor;
	
	public abstract void Setup(Mission pMission);
	public abstract void Hide();
	
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
		// Only in the editor outside play mode, so runtime anchors are never flattened.
		if(Application.isEditor && !Application.isPlaying) {
			if(endAnchor != null && startAnchor != null) {
				// Flattening anchors to y 0 keeps chunks joined on one level.
				startAnchor.localPosition = startAnchor.localPosition.SetY(0);
				endAnchor.localPosition = endAnchor.localPosition.SetY(0);

				if(Vector3.Distance(endAnchor.position, startAnchor.position) < .001f) {
					pResultHandler(new ValidationResult() { message = "anchors too close to eachother", source = this });
				}
			}
		}
	}
	
	public virtual void SnapChunk(Chunk pPreviousChunk, Vector3 defaultPosition) {
		if(pPreviousChunk != null) {
			transform.rotation = pPreviousChunk.transform.rotation;
			// Subtracting the local start offset places this chunk's start on the previous end;
			// with rotation copied it only lines up when the chunk's scale is 1.
			transform.position = pPreviousChunk.endAnchor.transform.position - startAnchor.localPosition;
		} else { // No Previous Chunk means this is the first chunk in the spawn sequence.
				 // No transfer values can be used, we have to use the given default position.
			transform.localPosition = defaultPosition - startAnchor.localPosition;
			transform.localRotation = Quaternion.identity;
		}
	}
}
