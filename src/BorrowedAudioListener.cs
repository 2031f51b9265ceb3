using UnityEngine;

/* BorrowedAudioListener
 * 
 * Description:
 * 		A dummy audiolistener object that gets loaned around the scene.
 * 		It is important for the splitscreen users where there cannot be more than one audio listener.
 * 
 * Parameters:
 * 		target: All other components invoke the audio to be based on the object the AudioListenerHolder is targetting.
 * 		
 * Accessed Statically(internally):
 * 		Transform: For quick access to ones local space
 * 
 * Accessed dynamically(internally):
 * 		Transform: To alter where the audio output is coming from
 * 
 * Accessed Statically(extenally):
 * 		nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		AudioListenerHolder: Changes which object this component updates its own tranform to.
 * */
[RequireComponent(typeof(AudioListener))]
public class BorrowedAudioListener : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform target;
	
	void Awake () {
		// Kept across scene loads so split screen setups share the single AudioListener.
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Update () {
		if( target == null ) {return;}
		
		// Copied every Update; with no target the listener stays where it was last placed.
		this.transform.position = target.position;
		this.transform.rotation = target.rotation;
	}
}
