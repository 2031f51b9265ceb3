/*
 * Base for player vehicles. Setup spawns the mission's character under artRoot, places the player
 * and enables its colliders. Update and FixedUpdate turn arrow keys and physics steps into the
 * subclass's TurnLeft, TurnRight and Drive calls. The class also owns the invulnerability
 * countdown and the EasyAnimate instance whose state callbacks end boosts.
 */
using System.Collections.Generic;
using UnityEngine;
using Hello;
using Hello.Validation;

public abstract class PlayerBehaviour : ValidatableMonoBehaviour
{
	protected EasyAnimate anim = new EasyAnimate(() => Time.time);
	public const float INVURNABLE_TIME = 2f;
	
	public AudioSource startSound;
	public PlayerCollisionHandler collisionHandler;
	protected GameSession gameSession;
	public GameRoot gameRoot;
	protected Transform artRoot;
	float invulnerableTimer;
	public bool isBoosting { get; protected set; }

	public PlayerVisual visual;

	bool savedColliders;
	public abstract void TurnLeft();
	public abstract void TurnRight();
	public abstract void Drive();
	public abstract void Boost(float pBoostDuration);

	public virtual void Setup(GameSession pGameSession, GameRoot pGameRoot, Vector3 position, float speed)
	{
		gameSession = pGameSession;
		collisionHandler = GetComponentInChildren<PlayerCollisionHandler>();

		gameObject.SetActive(true);
		gameRoot = pGameRoot;

		GameObject character = Instantiate(gameSession.mission.character) as GameObject;
		character.transform.parent = artRoot;
		character.transform.localPosition = Vector3.zero;
		character.transform.localEulerAngles = Vector3.zero;

		visual = character.GetComponent<PlayerVisual>();
		if (visual != null) {
			visual.boostEffect.SetActive(false);
		}

		// The player is placed one unit above the requested position, with its rotation reset.
		transform.position = Vector3.up + position;
		transform.rotation = Quaternion.identity;
		isBoosting = false;

		// Colliders that are enabled at the first Setup are recorded once. Colliders later
		// switched off by SetCollision(false) are therefore still restored on later setups.
		// SetCollision cannot run before this list exists.
		if(!savedColliders) {
			usedColliders = new List<Collider>();
			Collider[] colliders = GetComponentsInChildren<Collider>(true);
			foreach(var collider in colliders) {
				if(collider.enabled) {
					usedColliders.Add(collider);
				}
			}
			savedColliders = true;
		}
		SetCollision(true);
	}

	public bool isInvulnerable { get { return invulnerableTimer > 0f; } }

	public void MakeInvulnerable(float pDuration)
	{
		invulnerableTimer = pDuration;
	}

	public virtual void Teardown()
	{
		gameObject.SetActive(false);
	}


	protected virtual void Update()
	{
		if (invulnerableTimer > 0) invulnerableTimer -= Time.deltaTime;

		// Holding both keys calls both turns in the same frame, left first.
		if(Input.GetKey(KeyCode.LeftArrow)) {
			TurnLeft();
		} if(Input.GetKey(KeyCode.RightArrow)) {
			TurnRight();
		}

		// Advances timed states such as a boost and fires their completion callbacks.
		anim.Update();
	}

	void FixedUpdate()
	{
		Drive();
	}

	List<Collider> usedColliders;
	public void SetCollision(bool pOn)
	{
		foreach(var collider in usedColliders) {
			collider.enabled = pOn;
		}
	}
	
}
