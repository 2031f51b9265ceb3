/*
 * Road pickup: each Show clears its taken flag and adds one to the session's coinsSpawned, then
 * activates through the base Show.
 */
using UnityEngine;

public class CoinEntity : RoadEntity {

    #region CONSTANTS
    #endregion

    #region STATIC FIELDS
    #endregion

   #region STATIC PROPERTIES
    #endregion

    #region STATIC METHODS
    #endregion

    #region FIELDS DECLARATION
    /// <summary>
    /// Set by GameRoot on first contact, and later contacts are ignored while it stays true, so
    /// each coin counts once.
    /// </summary>
    public bool taken = false;
    #endregion

    #region PUBLIC AND INTERNAL FIELDS
    #endregion

    #region EVENTS
    #endregion

    #region PROPERTIES   
    #endregion

    #region PUBLIC AND INTERNAL METHODS
    public override void Show(GameSession pGameSession) {
		taken = false;
		pGameSession.coinsSpawned++;
		base.Show(pGameSession);
    }
    #endregion

    #region PRIVATE AND PROTECTED METHODS
    #endregion
}
