using UnityEngine;

/* QuitHelper
 * 
 * Description:
 * 		Adding a method to a class lets us hide the unity quit logic. 
 * 
 * Use this class if you need to access the Unity Quit logic from
 * a class that isn't a MonoBehaviour/Monobehaviour instance.
 * 
 * Parameters:
 * 		Nothing of interest.
 * 
 * Accessed Statically(internally):
 *		Unity: `Application.Quit();`.
 * Accessed dynamically(internally):
 *		Nothing of interest.
 * Accessed Statically(extenally):
 *		Nothing of interest.
 * Accessed dynamically(externally):
 * 		Nothing of interest.
 *		
 * */
public static class QuitHelper {
	/// <summary>
	/// Lets code without a MonoBehaviour request quit; in the editor Application.Quit does nothing.
	/// </summary>
	public static void Quit() {
		Application.Quit();
	}
}
