/*
 * Mission-end road entity whose Hide does nothing, so it stays visible after GameRoot's collision
 * handler hides it and retargets the traveller onto it.
 */
using UnityEngine;

public class GoalEntity : RoadEntity {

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
	public override void Hide() {
		//do not
	}
    #endregion
}
