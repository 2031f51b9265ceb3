/*
 * Fills one road slot with a pooled prefab on Show and returns it on Hide. Show picks a random key
 * from possibleObstacles, turns the generic "Obstacle" key into one of two theme obstacles, swaps
 * coins for boxes in truck mode, then parents the pooled object here and shows its RoadEntity.
 * Validation records the start position and reports each key the pool cannot spawn.
 */
using UnityEngine;
using Hello.Validation;

public class ObstacleSpawner : ValidatableMonoBehaviour {
	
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
	/// Pool keys used both for validation and for theme and mode substitution in Show.
	/// </summary>
	const string COIN_KEY = "Coin";
	const string BOX_KEY = "Box";
	const string OBS_CHERRY_KEY_0 = "ObstacleCherry";
	const string OBS_CHERRY_KEY_1 = "ObstacleCherry1";
	const string OBS_CITY_KEY_0 = "ObstacleCity";
	const string OBS_CITY_KEY_1 = "ObstacleCity1";
	const string OBS_HILLSIDE_KEY_0 = "ObstacleHillside";
	const string OBS_HILLSIDE_KEY_1 = "ObstacleHillside1";
	const string OBS_LAKES_KEY_0 = "ObstacleLakes";
	const string OBS_LAKES_KEY_1 = "ObstacleLakes1";
	/// <summary>
	/// Keys drawn with equal chance; "Obstacle" is resolved by theme in Show and skipped during
	/// validation.
	/// </summary>
	[SerializeField] string[] possibleObstacles;
	public float distancePrevious = 0f;
	/// <summary>
	/// The instance now shown in this slot, or null when the slot is empty.
	/// </summary>
	HelloPooledPrefab chosenPooledPrefab;
	
	public Vector3 startPosition;
	#endregion
	
	#region PUBLIC AND INTERNAL FIELDS
	#endregion
	
	#region EVENTS
	#endregion
	
	#region PROPERTIES   
	#endregion

	#region PUBLIC AND INTERNAL METHODS
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
		// Stored so each Show puts the slot back at this local position.
		startPosition = transform.localPosition;
		for (int i = 0; i < possibleObstacles.Length; i++) {
			if (possibleObstacles[i] != "Obstacle") {
				ValidateKey(possibleObstacles[i], pResultHandler);
			}
		}
		ValidateKey(COIN_KEY, pResultHandler);
		ValidateKey(BOX_KEY, pResultHandler);
		ValidateKey(OBS_CHERRY_KEY_0, pResultHandler);
		ValidateKey(OBS_CHERRY_KEY_1, pResultHandler);
		ValidateKey(OBS_CITY_KEY_0, pResultHandler);
		ValidateKey(OBS_CITY_KEY_1, pResultHandler);
		ValidateKey(OBS_HILLSIDE_KEY_0, pResultHandler);
		ValidateKey(OBS_HILLSIDE_KEY_1, pResultHandler);
		ValidateKey(OBS_LAKES_KEY_0, pResultHandler);
		ValidateKey(OBS_LAKES_KEY_1, pResultHandler);
	}
	
	void ValidateKey(string pKey, ValidationResultHandler pResultHandler) {
		if (HelloPool.CanSpawn(pKey) == false) {
			pResultHandler(new ValidationResult() {
				message = "pool does not contain: " + pKey,
				source = this,
			});
		}
	}
	
	public void Show(GameSession pGameSession) {
		transform.localPosition = startPosition;
		// The integer Random.Range excludes its maximum, so every index can be drawn; the array
		// must not be empty.
		string key = possibleObstacles[Random.Range(0, possibleObstacles.Length)];
		
		if (key == "Obstacle") {
			// IntroTheme shares the cherry pair; a theme not listed leaves "Obstacle" as the key
			// that is requested from the pool.
			if (pGameSession.mission.chunkThemeSceneName == "IntroTheme") {
				key = (Random.value < 0.5f) ? OBS_CHERRY_KEY_0 : OBS_CHERRY_KEY_1;
			}
			
			if (pGameSession.mission.chunkThemeSceneName == "CherryBlossomTheme") {
				key = (Random.value < 0.5f) ? OBS_CHERRY_KEY_0 : OBS_CHERRY_KEY_1;
			}
			else if (pGameSession.mission.chunkThemeSceneName == "NeonLightsTheme") {
				key = (Random.value < 0.5f) ? OBS_CITY_KEY_0 : OBS_CITY_KEY_1;
			}
			else if (pGameSession.mission.chunkThemeSceneName == "HillsideTempleTheme") {
				key = (Random.value < 0.5f) ? OBS_HILLSIDE_KEY_0 : OBS_HILLSIDE_KEY_1;
			}
			else if (pGameSession.mission.chunkThemeSceneName == "TreesLakesTheme") {
				key = (Random.value < 0.5f) ? OBS_LAKES_KEY_0 : OBS_LAKES_KEY_1;
			}
		}
		
		if (pGameSession.mission.gameMode == Mission.GameModes.truck && key == COIN_KEY) {
			key = BOX_KEY;
		}
		
		// Each failure logs and returns without showing an entity.
		GameObject pooled = HelloPool.Get(key);
		if (pooled == null) {
			Debug.LogWarning("Got nothing from pool");
			return;
		}
		chosenPooledPrefab = pooled.GetComponent<HelloPooledPrefab>();
		if (chosenPooledPrefab == null) {
			Debug.LogError("Got wrong thing from pool!");
			return;
		}
		// The pooled object sits at this slot's origin with no local rotation.
		chosenPooledPrefab.transform.parent = transform;
		chosenPooledPrefab.transform.localPosition = Vector3.zero;
		chosenPooledPrefab.transform.localEulerAngles = Vector3.zero;
		RoadEntity entity = chosenPooledPrefab.GetComponentInChildren<RoadEntity>();
		if (entity == null) {
			Debug.LogError("No RoadEntity on pooledPrefab: " + chosenPooledPrefab.transform.FullName());
			return;
		}
		entity.Show(pGameSession);		
	}
	
	public void Hide() {
		if (chosenPooledPrefab != null) {
			// Clearing the reference makes a second Hide do nothing.
			chosenPooledPrefab.GetComponent<HelloPooledPrefab>().ReturnToPool();
			chosenPooledPrefab = null;
		}
	}
	
	void OnDrawGizmos() {
		for (int i = 0; i < possibleObstacles.Length; i++) {
	    	// One gizmo per entry, with the shape picked from the key's hash modulo 3; Abs is
	    	// needed because % of a negative hash is negative.
	    	switch (Mathf.Abs(possibleObstacles[i].GetHashCode() % 3)) {
				case 0: {
		    		Gizmos.DrawWireSphere(transform.position, 1.2f);
				}
				break;
				case 1: {
					Gizmos.DrawSphere(transform.position, 1f);
				}
				break;
				case 2: {
					Gizmos.DrawCube(transform.position, Vector3.one * 2f);
				}
					break;
	    	}
		}
	}
	#endregion
}
