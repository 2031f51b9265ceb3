/*
 * Validation looks up the scene objects and effect pools once. Setup, or SetupDemoMode (which has
 * no HUD, difficulty spawner, evil truck spawner or collision callbacks), then binds a session,
 * picks the player through SharedInit and wires the player's collision callbacks to the two
 * handler methods. Each frame Update counts down the WINNING/LOSING timers, drains or heals the
 * shared sweetoMeter, refreshes the HUD, ages the combo and asks the spawner about trucks, while
 * FixedUpdate eases the player's scale toward the current size target. Every change to
 * sweetoMeter, and the switch to LOSING, goes through ChangeSweetspot, which ignores calls once
 * the result leaves IN_PROGRESS.
 */
using UnityEngine;
using Hello.Validation;
using System.Collections.Generic;

/// <summary>
/// Runs one play session: picks the vehicle for the mode, drives the health meter (sweetoMeter),
/// combos, size candies, crashes and the goal, and moves the session result from IN_PROGRESS to
/// WINNING/LOSING and then WON/LOST.
/// </summary>
public class GameRoot : ValidatableMonoBehaviour {
	
#region CONSTANTS
	public const string SCENE_NAME = "SceneGame";
#endregion
	
#region STATIC FIELDS
#endregion
	

	
#region STATIC PROPERTIES
#endregion
	

	
#region STATIC METHODS
#endregion
	

	
#region FIELDS DECLARATION
	/// <summary>
	/// playerSize is the scale applied now, playerSizeMod is the target FixedUpdate eases toward,
	/// and playerSizeBase is the normal size that ResetSize restores and that CollectSizeCandy
	/// compares against to pick shrink or grow effects.
	/// </summary>
	float playerSize = 1;
	float playerSizeBase = 1;
	float playerSizeMod = 1;
	/// <summary>
	/// Lerp factor per second: at 1 with a 0.02 s step, each FixedUpdate closes 2% of the remaining
	/// gap.
	/// </summary>
	[SerializeField] float playerSizeChangeSpeed = 1f;
	/// <summary>
	/// Holds the single "size" state set by CollectSizeCandy; its completion calls ResetSize.
	/// </summary>
	EasyAnimate sizeTimer = new EasyAnimate();
	GameSession session;
	CalmefenSequenceEffectPool obstacleEffectPool;
	/// <summary>
	/// pickupEffectPool and comboEffectPool are aliased in Setup to the box or coin variants by
	/// game mode; SetupDemoMode leaves them unset.
	/// </summary>
	CalmefenSequenceEffectPool pickupEffectPool;
	CalmefenSequenceEffectPool coinPickupEffectPool;
	CalmefenSequenceEffectPool boxPickupEffectPool;
	CalmefenSequenceEffectPool candyLargeEffectPool;
	CalmefenSequenceEffectPool candySmallEffectPool;
	CalmefenSequenceEffectPool comboEffectPool;
	CalmefenSequenceEffectPool coinComboEffectPool;
	CalmefenSequenceEffectPool boxComboEffectPool;
	CalmefenSequenceEffectPool soundCrashGenericPoolRunner;
	CalmefenSequenceEffectPool soundCrashGenericPoolTrucker;
	/// <summary>
	/// Aliased in SharedInit to the runner or trucker crash pool and played on rock hits.
	/// </summary>
	CalmefenSequenceEffectPool soundCrashGenericPool;
	CalmefenSequenceEffectPool soundCrashTrafficPool;
	CalmefenSequenceEffectPool soundWinPool;
	CalmefenSequenceEffectPool soundLosePool;
	CalmefenSequenceEffectPool soundCandyLarge;
	CalmefenSequenceEffectPool soundCandySmall;
	CalmefenSequenceEffectPool soundSizeNormal;
	/// <summary>
	/// Seconds left in WINNING or LOSING, loaded from GameSession constants and counted down in
	/// Update.
	/// </summary>
	float winningTimer;
	float losingTimer;
	
	/// <summary>
	/// A combo lasts this many seconds from the latest pickup that reaches or passes
	/// pickupsToStartCombo.
	/// </summary>
	[SerializeField] float comboDurationTime;
	float comboDurationTimer;
	bool inCombo { get { return comboDurationTimer > 0; } }
	
	/// <summary>
	/// Prefix for the chain sound pools; an index is appended, e.g. "SoundPickupChainPool2".
	/// </summary>
	const string PICKUP_CHAIN_POOL = "SoundPickupChainPool";
	/// <summary>
	/// Evil trucks appear this far behind the player along -Z.
	/// </summary>
	const float SPAWN_DISTANCE_BEHIND_PLAYER = 25;
	
	[SerializeField] int pickupsToStartCombo;
	int pickupsInCombo;
	
	Mission.GameModes mode;
	internal PlayerBehaviour currentPlayer;
	float currentPlayerSpeed;
	public List<EvilTruckScanner> currentScanners = new List<EvilTruckScanner>();
	public ChunkTraveller traveller;

	PlayerTrucker trucker;
	PlayerTrucker runner;
	EvilTruckSpawner evilTruckSpawner;
	ViewHUD hud;
	Transform audioListenerHolder;
	
	/// <summary>
	/// Only the seven effect pools built in OnValidateComponent; Teardown tears these down, not the
	/// sound pools.
	/// </summary>
	IAttributePool[] managedPools;
	
	#endregion
	
	#region PUBLIC AND INTERNAL FIELDS
	
	#endregion

	#region EVENTS
	
	#endregion

	#region PROPERTIES

	#endregion

	#region PUBLIC AND INTERNAL METHODS
	/// <summary>
	/// The array initializer assigns each effect pool field as it builds managedPools, so the
	/// fields and the array refer to the same pools.
	/// </summary>
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
		traveller = GetElement<ChunkTraveller>("/ChunkTraveller");
		trucker = GetElement<PlayerTrucker>("/Quester_1");
		runner = GetElement<PlayerTrucker>("/Runner");

		managedPools = new IAttributePool[] {
			obstacleEffectPool = GetAttribute<CalmefenSequenceEffectPool>("ExplosionPool"),
			coinPickupEffectPool = GetAttribute<CalmefenSequenceEffectPool>("CoinEffectPool"),
			boxPickupEffectPool = GetAttribute<CalmefenSequenceEffectPool>("BoxEffectPool"),
			coinComboEffectPool = GetAttribute<CalmefenSequenceEffectPool>("CoinComboEffectPool"),
			boxComboEffectPool = GetAttribute<CalmefenSequenceEffectPool>("BoxComboEffectPool"),
			candyLargeEffectPool = GetAttribute<CalmefenSequenceEffectPool>("CandyLargeEffectPool"),
			candySmallEffectPool = GetAttribute<CalmefenSequenceEffectPool>("CandySmallEffectPool"),
		};
		audioListenerHolder = GetElement<AudioListenerHolder>("AudioListenerHolder").transform;
		
		// Looks up SoundPickupChainPool0 through pickupsToStartCombo-1, which covers every name
		// the coin pickup can form; the Clamp never alters i here and the results are not stored.
		for (int i = 0; i < pickupsToStartCombo; i++) {
			GetAttribute<CalmefenSequenceEffectPool>(PICKUP_CHAIN_POOL + Mathf.Clamp(i, 0, pickupsToStartCombo));
		}
		
		soundCrashGenericPoolRunner = GetAttribute<CalmefenSequenceEffectPool>("SoundCrashGenericPoolRunner");
		soundCrashGenericPoolTrucker = GetAttribute<CalmefenSequenceEffectPool>("SoundCrashGenericPoolTrucker");
		soundCrashTrafficPool = GetAttribute<CalmefenSequenceEffectPool>("SoundCrashTrafficPool");
		soundWinPool = GetAttribute<CalmefenSequenceEffectPool>("SoundGameWinPool");
		soundLosePool = GetAttribute<CalmefenSequenceEffectPool>("SoundGameLosePool");
		soundCandyLarge = GetAttribute<CalmefenSequenceEffectPool>("SoundCandyLargePool");
		soundCandySmall = GetAttribute<CalmefenSequenceEffectPool>("SoundCandySmallPool");
		soundSizeNormal = GetAttribute<CalmefenSequenceEffectPool>("SoundSizeNormalPool");
	}

	/// <summary>
	/// A timeScale of 0 makes Time.deltaTime 0, so Update's timers and meter changes stand still
	/// until Resume.
	/// </summary>
	public void Pause() {
		Time.timeScale = 0f;
	}
	
	public void Resume() {
		Time.timeScale = 1f;
	}
	
	void Update() {
		// Editor-only keys: 1 forces an immediate WON with both mission flags set, and 2 drains
		// the meter to zero through ChangeSweetspot, which starts LOSING.
		if (Application.isEditor) {
			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				MusicHandler.instance.Stop();
				currentPlayer.SetCollision(false);
				session.mission.extraMile = true;
				session.mission.noCargoDamage = true;
				soundWinPool.PlayEffectAt(currentPlayer.transform.position, default(Quaternion));
				session.result = GameSession.GameResult.WON;
			}
			if (Input.GetKeyDown(KeyCode.Alpha2)) {
				ChangeSweetspot(-session.sweetoMeter);
			}
		}

		// While WINNING, the return skips the meter, HUD, combo and spawning every frame until the
		// result becomes WON; LOSING does not return, but ChangeSweetspot then ignores all
		// changes.
		if (session != null && session.result == GameSession.GameResult.WINNING) {
			winningTimer -= Time.deltaTime;
			if (winningTimer <= 0f) {
				session.result = GameSession.GameResult.WON;
			}
			return;
		}
		else if (session != null && session.result == GameSession.GameResult.LOSING) {
			losingTimer -= Time.deltaTime;
			if (losingTimer <= 0f) {
				session.result = GameSession.GameResult.LOST;
			}
		}
		
		if (session != null) {
			// Keypad cheats are not limited to the editor.
			if (Input.GetKeyUp(KeyCode.KeypadPlus)) {
				CheatCollectLarge();
			}
			
			if (Input.GetKeyUp(KeyCode.KeypadMinus)) {
				CheatCollectSmall();
			}
			
			sizeTimer.Update();
			
			// Boosting spreads TURBO_DAMAGE over BOOST_DURATION seconds, so a whole boost applies
			// it once (e.g. a 2 s boost applies half per second); otherwise the meter moves by
			// HEAL_PER_SECOND each second.
			if (currentPlayer.isBoosting) {
				ChangeSweetspot(Time.deltaTime / GameSession.BOOST_DURATION * GameSession.TURBO_DAMAGE);
			}
			else {
				ChangeSweetspot(Time.deltaTime * GameSession.HEAL_PER_SECOND);
			}
			if (hud != null) {
				hud.SetNeedleMeter(session.sweetoMeter);
				hud.UpdateCoinCount(session.coinsTaken, session.mission.coinsTotal);

				// Below 0.24 the low-health sequence is set looping and Play is called every
				// frame; after recovery only the loop flag is cleared, Play is not stopped.
				if (session.sweetoMeter < 0.24f) {
					hud.sequenceLowHealth.loop = true;
					hud.sequenceLowHealth.Play();
				}
				else if (hud.sequenceLowHealth.isPlaying) {
					hud.sequenceLowHealth.loop = false;
				}
			}
		}
		
		// When the combo runs out the pickup count resets; pickups that never reached
		// pickupsToStartCombo have no timer, so only a rock clears them.
		if (inCombo) {
			if (TickTimer(ref comboDurationTimer)) {
				pickupsInCombo = 0;
			}
		}
		
		// evilTruckSpawner is only created in Setup, so demo mode spawns no trucks.
		if (evilTruckSpawner != null && evilTruckSpawner.ShouldSpawn()) {
			evilTruckSpawner.Spawn(currentPlayer.transform.position - (Vector3.forward * SPAWN_DISTANCE_BEHIND_PLAYER), currentPlayer.transform, traveller, session.mission.evilTrucksHp);
		}
	}
	
	void FixedUpdate() {
		if (session != null) {
			// Lerp clamps its factor to 0..1; e.g. size 1, target 2, speed 1, step 0.02 gives
			// 1.02, and the transform is written only when the value changes.
			float newScale = Mathf.Lerp(playerSize, playerSizeMod, Time.deltaTime * playerSizeChangeSpeed);
			
			if (newScale != playerSize) {
				playerSize = newScale;
				currentPlayer.transform.localScale = (Vector3.one * playerSize);
			}
		}
	}
	
	/// <summary>
	/// Subtracts the frame time and reports true once the timer reaches or passes zero, leaving any
	/// negative remainder in place.
	/// </summary>
	bool TickTimer(ref float pTimer) {
		pTimer -= Time.deltaTime;
		if (pTimer <= 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// noCargoDamage starts true and any damaging hit clears it; extraMile starts false until every
	/// coin is taken. The unused player is torn down, and the audio listener is parented to the
	/// chosen one at zero offset so sound follows it.
	/// </summary>
	void SharedInit(Mission.GameModes pMode, Observer followCam) {
		session.mission.noCargoDamage = true;
		session.mission.extraMile = false;
		followCam.Observe(traveller.GetComponent<PointOfInterest>());
		
		mode = pMode;
		
		if (mode == Mission.GameModes.truck) {
			runner.Teardown();
			currentPlayer = trucker;
			currentPlayerSpeed = GameSession.SPEED_TRUCKER;
			soundCrashGenericPool = soundCrashGenericPoolTrucker;
		}
		else if (mode == Mission.GameModes.runner) {
			trucker.Teardown();
			currentPlayer = runner;
			currentPlayerSpeed = GameSession.SPEED_RUNNER;
			soundCrashGenericPool = soundCrashGenericPoolRunner;
		}
		
		audioListenerHolder.parent = currentPlayer.transform;
		audioListenerHolder.localPosition = Vector3.zero;
		audioListenerHolder.localEulerAngles = Vector3.zero;
		
		currentPlayer.startSound.Play();
	}
	
	/// <summary>
	/// Unlike Setup, passes no difficulty spawner, 400f instead of 200f to the traveller, and wires
	/// no collision callbacks, so nothing in demo mode reaches the HUD.
	/// </summary>
	public void SetupDemoMode(GameSession pSession, ChunkSpawnerGraphic pChunkSpawnerGraphic) {
		hud = null;
		session = pSession;
		
		SharedInit(session.mission.gameMode, pChunkSpawnerGraphic.followCam);
		
		traveller.Setup(pSession.mission, null, pChunkSpawnerGraphic, currentPlayer.rigidbody, 400f);
		currentPlayer.Setup(pSession, this, Vector3.forward * 40, currentPlayerSpeed);
		
		Resume();
	}
	
	/// <summary>
	/// Order matters: the mode's HUD and effect pools come first, SharedInit then picks
	/// currentPlayer, which traveller.Setup and currentPlayer.Setup both read.
	/// </summary>
	public void Setup(GameSession pSession, ChunkSpawnerGraphic pChunkSpawnerGraphic, ChunkSpawnerDifficulty pDiffSpawner, ViewHUD pHud) {
		hud = pHud;
		session = pSession;

		if (session.mission.gameMode == Mission.GameModes.truck) {
			hud.sweetSpotRoot.gameObject.SetActive(true);
			hud.buttonBoost.gameObject.SetActive(true);
			comboEffectPool = boxComboEffectPool;
			pickupEffectPool = boxPickupEffectPool;
		}
		else if (session.mission.gameMode == Mission.GameModes.runner) {
			hud.sweetSpotRoot.gameObject.SetActive(false);
			hud.buttonBoost.gameObject.SetActive(false);
			comboEffectPool = coinComboEffectPool;
			pickupEffectPool = coinPickupEffectPool;
		}
		
		SharedInit(pSession.mission.gameMode, pChunkSpawnerGraphic.followCam);
		traveller.Setup(session.mission, pDiffSpawner, pChunkSpawnerGraphic, currentPlayer.rigidbody, 200f);
		currentPlayer.Setup(session, this, Vector3.forward * 40, currentPlayerSpeed);
		evilTruckSpawner = new EvilTruckSpawner(session.mission.minDurationToFirstEvilTruck, session.mission.spawnEvilTruckInterval, session.mission.maxSimultaneousEvilTrucks);
		
		// The goal is cloned from the mission prefab, parented under the difficulty spawner and
		// parked 10000 units below it; the spawner holds it through its goal field.
		GameObject goalGo = Instantiate(session.mission.goal.gameObject) as GameObject;
		pDiffSpawner.goal = goalGo.GetComponent<GoalEntity>();
		pDiffSpawner.goal.transform.parent = pDiffSpawner.transform;
		pDiffSpawner.goal.transform.localPosition = Vector3.zero + Vector3.down * 10000;
		
		currentPlayer.collisionHandler.onTruckCollision = TruckCollisionHandler;
		currentPlayer.collisionHandler.onObstacleCollision = RoadEntityCollisionHandler;
		
		if (hud != null) {
			hud.UpdateCoinCount(session.coinsTaken, session.mission.coinsTotal);
		}

		Resume();
	}
	
	/// <summary>
	/// Only stops the traveller; the session result is left as is.
	/// </summary>
	public void Die() {
		traveller.Stop();
	}
	
	/// <summary>
	/// Runner mode never changes the meter. The sum is clamped to 0..1, e.g. 0.1 + -0.25 gives 0,
	/// which stops the traveller and music and starts LOSING once, since later calls return early.
	/// </summary>
	public void ChangeSweetspot(float value) {
		if (session.mission.gameMode == Mission.GameModes.runner
			|| session.result != GameSession.GameResult.IN_PROGRESS) {
			return;
		}

		session.sweetoMeter = Mathf.Clamp01(session.sweetoMeter + value);
		
		if (session.sweetoMeter <= 0f) {
			traveller.Stop();
			losingTimer = GameSession.LOSING_TIME;
			MusicHandler.instance.Stop();
			soundLosePool.PlayEffectAt(currentPlayer.transform.position, default(Quaternion));
			session.result = GameSession.GameResult.LOSING;
		}
		
		if (hud != null) {
			// The button's first flag is on at or above SWEET_SPOT and the second below it.
			hud.UpdateBoostButton((session.sweetoMeter >= GameSession.SWEET_SPOT), (session.sweetoMeter < GameSession.SWEET_SPOT));
		}
	}
	
	/// <summary>
	/// Each NPC hurts the player at most once: damagedPlayer is set even when the player is
	/// invulnerable, so later contacts with the same NPC return early.
	/// </summary>
	protected void TruckCollisionHandler(PlayerCollisionHandler pPlayerTruck, NPCCollisionHandler pTruckHandler, Collision pCol) {
		if (pTruckHandler.damagedPlayer || session.result != GameSession.GameResult.IN_PROGRESS) {
			return;
		}
		
		pTruckHandler.damagedPlayer = true;

		if (currentPlayer != null && !currentPlayer.isInvulnerable) {
			session.mission.noCargoDamage = false;
			ChangeSweetspot(GameSession.TRAFFIC_DAMAGE);
			hud.sequenceDamageShake.Play();
		}

		pTruckHandler.GetComponent<BoxCar>().paused = true;
		pTruckHandler.GetComponent<BoxCar>().enabled = false;
		
		Vector3 accContacts = Vector3.zero;
		foreach (ContactPoint cp in pCol.contacts) {
			accContacts += cp.point;
		}
		// Explodes at the mean contact point, moved to y = -1.
		accContacts = accContacts / pCol.contacts.Length;
		
		Vector3 explosionPos = accContacts;
		explosionPos.y = -1;
		float relVel = pCol.relativeVelocity.magnitude * 1f;
		
		// Relative speed is clamped to 1..10 as the impulse, e.g. 14 gives 10 and 0.5 gives 1,
		// with radius 10 and no upward modifier.
		float ratio = Mathf.Min(relVel, 10);
		ratio = Mathf.Max(ratio, 1f);
		pTruckHandler.rigidbody.AddExplosionForce(ratio, explosionPos, 10, 0f, ForceMode.Impulse);
		
		obstacleEffectPool.PlayEffectAt(pTruckHandler.transform.position, default(Quaternion));
		soundCrashTrafficPool.PlayEffectAt(pTruckHandler.transform.position, default(Quaternion));
		pTruckHandler.StartFade();
	}
	
	/// <summary>
	/// Runs when the size timer completes; FixedUpdate then eases the scale back to playerSizeBase.
	/// </summary>
	void ResetSize() {
		currentPlayer.visual.playerAnimator.SetTrigger(PlayerVisual.SCALE_NORMAL_TRIGGER);
		soundSizeNormal.PlayEffectAt(currentPlayer.transform.position, default(Quaternion));
		playerSizeMod = playerSizeBase;
		sizeTimer.Clear();
	}
	
	/// <summary>
	/// Cheats: double size or quarter size for 2 seconds at the player's position.
	/// </summary>
	void CheatCollectLarge() {
		CollectSizeCandy(2f, 2f, currentPlayer.transform.position);
	}
	
	void CheatCollectSmall() {
		CollectSizeCandy(0.25f, 2f, currentPlayer.transform.position);
	}
	
	void CollectSizeCandy(float size, float duration, Vector3 position) {
		// A size equal to playerSizeBase counts as growing here.
		if (size < playerSizeBase) {
			currentPlayer.visual.playerAnimator.SetTrigger(PlayerVisual.SCALE_DOWN_TRIGGER);
			soundCandySmall.PlayEffectAt(position, default(Quaternion));
			candySmallEffectPool.PlayEffectAt(position, default(Quaternion));
		}
		else {
			currentPlayer.visual.playerAnimator.SetTrigger(PlayerVisual.SCALE_UP_TRIGGER);
			soundCandyLarge.PlayEffectAt(position, default(Quaternion));
			candyLargeEffectPool.PlayEffectAt(position, default(Quaternion));
		}
		
		playerSizeMod = size;
		// Clear drops any earlier size state before the new one is set, so the duration restarts
		// from now and the latest candy's size wins.
		sizeTimer.Clear();
		sizeTimer.Set("size", new EasyAnimate.State<float>() { duration = duration, StartTime = Time.time, onCompleted = ResetSize });
	}
	
	/// <summary>
	/// The type checks are independent, and every entity is hidden at the end; GoalEntity's Hide
	/// does nothing, so the goal stays.
	/// </summary>
	protected void RoadEntityCollisionHandler(PlayerCollisionHandler pPlayerTruck, RoadEntity pEntity) {
		if (session.result != GameSession.GameResult.IN_PROGRESS) {
			return;
		}

		SizeCandyEntity sce = pEntity as SizeCandyEntity;
		if (sce != null) {
			CollectSizeCandy(sce.sizeMod, sce.duration, sce.transform.position);
		}
		
		RockEntity rck = pEntity as RockEntity;
		if (rck != null) {
			// A rock ends any combo and plays its effects even when the player is invulnerable;
			// only the damage depends on invulnerability.
			comboDurationTimer = 0;
			pickupsInCombo = 0;
			obstacleEffectPool.PlayEffectAt(rck.transform.position, default(Quaternion));
			soundCrashGenericPool.PlayEffectAt(rck.transform.position, default(Quaternion));

			if (currentPlayer != null && !currentPlayer.isInvulnerable) {
				session.mission.noCargoDamage = false;
				hud.sequenceDamageShake.Play();
				ChangeSweetspot(GameSession.OBSTACLE_DAMAGE);
			}
		}
		
		CoinEntity coin = pEntity as CoinEntity;
		if (coin != null && !coin.taken) {
			// The count keeps growing past the threshold, so every later coin replays the combo
			// effect and restarts the timer. The chain sound index is clamped to
			// pickupsToStartCombo-1: with 3, coins 1, 2, 3, 4 use indices 1, 2, 2, 2.
			pickupsInCombo++;
			
			if (pickupsInCombo >= pickupsToStartCombo) {
				comboDurationTimer = comboDurationTime;
				comboEffectPool.PlayEffectAt(coin.transform.position, default(Quaternion));
			}
			else {
				pickupEffectPool.PlayEffectAt(coin.transform.position, default(Quaternion));
			}
			
			var pool = GetAttribute<CalmefenSequenceEffectPool>(PICKUP_CHAIN_POOL + Mathf.Clamp(pickupsInCombo, 0, pickupsToStartCombo - 1));
			pool.PlayEffectAt(coin.transform.position, default(Quaternion));
			
			coin.taken = true;
			ChangeSweetspot(GameSession.COIN_HEAL);
			session.coinsTaken++;

			// extraMile is set only on the exact match with coinsTotal.
			if (session.coinsTaken == session.mission.coinsTotal) {
				session.mission.extraMile = true;
			}
		}
		
		GoalEntity goal = pEntity as GoalEntity;
		if (goal != null) {
			// Collision is switched off so nothing else hits during WINNING, and the traveller is
			// retargeted onto the goal's rigidbody.
			currentPlayer.SetCollision(false);
			MusicHandler.instance.Stop();
			soundWinPool.PlayEffectAt(pEntity.transform.position, default(Quaternion));
			winningTimer = GameSession.WINNING_TIME;
			session.result = GameSession.GameResult.WINNING;
			traveller.ChangeTarget(pEntity.rigidbody);
		}
		
		pEntity.Hide();
	}
	
	/// <summary>
	/// Scaled by the frame time, so calling it once per frame drains SCANNER_DRAIN_PER_SECOND per
	/// second.
	/// </summary>
	public void OnScanned() {
		ChangeSweetspot(-GameSession.SCANNER_DRAIN_PER_SECOND * Time.deltaTime);
		if (hud != null) {
			hud.sequenceDamageRumble.loop = false;
			hud.sequenceDamageRumble.SetPlaying(true);
		}
	}
	
	public void MakeInvulnerable(float pDuration) {
	}
	
	public void Boost() {
		currentPlayer.Boost(GameSession.BOOST_DURATION);
	}
	
	public void Teardown() {
		if (currentPlayer != null) {
			currentPlayer.Teardown();
		}
		
		// The spawners are found by type in the scene and destroyed before this object is.
		ChunkSpawnerDifficulty cpd = (ChunkSpawnerDifficulty)FindObjectOfType(typeof(ChunkSpawnerDifficulty));
		if (cpd != null) {
			Destroy(cpd.gameObject);
		}
		
		ChunkSpawnerGraphic cpg = (ChunkSpawnerGraphic)FindObjectOfType(typeof(ChunkSpawnerGraphic));
		if (cpg != null) {
			Destroy(cpg.gameObject);
		}
		
		if (evilTruckSpawner != null) {
			evilTruckSpawner.Teardown();
		}
		
		foreach (var pool in managedPools) {
			pool.Teardown();
		}
		
		Destroy(gameObject);
	}
	
	#endregion
	
	#region PRIVATE AND PROTECTED METHODS
	#endregion
}
