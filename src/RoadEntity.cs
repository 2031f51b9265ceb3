/*
 * Base for things placed on the road: Show activates the GameObject and Hide deactivates it, and
 * subclasses override both. Validation adds a kinematic Rigidbody when none exists.
 */
using UnityEngine;
using Hello.Validation;

public class RoadEntity : ValidatableMonoBehaviour {

    #region CONSTANTS
    #endregion

    #region STATIC FIELDS
    #endregion

   #region STATIC PROPERTIES
    #endregion

    #region STATIC METHODS
    #endregion

    #region FIELDS DECLARATION
    #endregion

    #region PUBLIC AND INTERNAL FIELDS
    #endregion

    #region EVENTS
    #endregion

    #region PROPERTIES   
    #endregion

    #region PUBLIC AND INTERNAL METHODS
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
		if (rigidbody == null) {
			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;
		}
    }
	
	public virtual void Show(GameSession pGameSession) {
		gameObject.SetActive(true);
	}

	public virtual void Hide() {
		gameObject.SetActive(false);
	}
    #endregion

    #region PRIVATE AND PROTECTED METHODS
    #endregion
}
