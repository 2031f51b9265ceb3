using UnityEngine;

/* AudioListenerHolder
 * 
 * Description:
 * 		This class will let you define the target object you want audio interpreted through.
 * 		When enabled, it points the scene's BorrowedAudioListener at this transform.
 * 
 * Parameters:
 * 		Nothing of interest...
 * 
 * Accessed Statically(internally):
 * 		Nothing of interest...
 * 
 * Accessed dynamically(internally):
 * 		Nothing of interest...
 * 
 * Accessed Statically(extenally):
 * 		Nothing of interest...
 * 
 * Accessed dynamically(externally):
 * 		Nothing of interest...
 * 
 * Remarks:
 * 	The scene must hold an object with:
 * 		- tag = "AudioListener"
 * 		- Component: BorrowedAudioListener
 * */
public class AudioListenerHolder : MonoBehaviour {
	
	Transform currentListener;
	
	/// <summary>
	/// Runs on every enable, so the holder enabled most recently owns the listener.
	/// </summary>
	void OnEnable () {
		var obj = GameObject.FindGameObjectWithTag("AudioListener");
		
		if( obj == null ) {
			Debug.Log("Something is wrong, no AudioListener for: "+ this.transform.FullName() );
			return;
		}


		var borrowed = obj.GetComponent<BorrowedAudioListener>();
		if( borrowed == null )
		{
			Debug.LogError(obj.transform.FullName() +
				" taged with 'AudioListener' but is not a BorrowedAudioListener");
			return;
		}
		// Only points the listener here; disabling this holder leaves the target in place.
		borrowed.target = this.transform;
	}
}
