using System;
using UnityEngine;
using Hello.ChainReaction;

/* BoostGageMeter
 * 
 * Description:
 *	This class handles the BoostGageMeter feature.
 * 
 *  When a boost starts it runs a chain reaction that animates the meter's texture offset and then
 *  plays the HUD's boost end sequence. Using the chain reaction option makes the animation clean as
 *  processing things in a certain order is easier to manage.
 * 
 * Parameters:
 *		progress: The current fill of the meter, applied as the texture offset.
 *		pHUD: ViewHUD reference used to start chain reaction and track whether the boost gage is showing.
 * 
 * Accessed Statically(internally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(internally):
 *		ViewHUD: isShowingBoostGage and sequenceBoostEnd.
 * 
 * Accessed Statically(externally):
 * 		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		Nothing of interest.
 * */

[ExecuteInEditMode]
public class BoostGageMeter : MonoBehaviour {
	
	[Range(0, 1)]
	public float progress;
	
	/// <summary>
	/// Update drives the chain every frame, including edit mode because of ExecuteInEditMode.
	/// </summary>
	private ChainReaction _chain = new ChainReaction();

	private void Update() {
		_chain.Update();
		UpdateTextureOffset(progress);
	}
	
	// Starts chain reaction on the boost gage meter for a power boost.
	public void StartBoostGageMeter(ViewHUD pHUD) {
		
		// Cleared by the final chain action; clearing the chain early leaves this flag true.
		pHUD.isShowingBoostGage = true;
 		
		_chain.Clear();
		
		float speed = 2.5f;
 		// Animates progress from 0 to -1, shifting the texture offset leftwards; speed is passed
 		// to the lerp event.
 		_chain.Add(new ChainReactionLerpEvent<float>(0, -1, speed,
			  Mathf.Lerp, (x) => progress = x));
		
		// Runs only after the lerp event ends, so the end sequence plays once the meter has
		// emptied.
		_chain.AddAction(() => {
			pHUD.sequenceBoostEnd.Play();
			pHUD.isShowingBoostGage = false;
		});
	}
	
	public void ResetBoostGage() {
		progress = 0.0f;
		UpdateTextureOffset(progress);
	}
	
	private void UpdateTextureOffset(float pProgress) {
		// Writes the shared material, so every renderer using it moves, and the change persists
		// into the asset in edit mode.
		renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(pProgress, 0));
	}
}
