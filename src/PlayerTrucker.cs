/*
 * Player truck driven by a BoxCar and CarPIDSteering. Turns call Steer with plus or minus
 * maxTurnDegrees, and each physics step lets the PID steering follow the ChunkTraveller's forward
 * vector. Boost raises the velocity modifier, shows the boost effect and plays start, loop and end
 * sounds from pools. EndBoost undoes all of this when its EasyAnimate state completes.
 */
using UnityEngine;
using Hello;
using Hello.Validation;

public class PlayerTrucker : PlayerBehaviour
{
	BoxCar ctrl;

	CalmefenSequenceEffectPool soundBoostEndPool;
	CalmefenSequenceEffectPool soundBoostLoopPool;
	CalmefenSequenceEffectPool soundBoostStartPool;

	CarPIDSteering pidSteering;
	ChunkTraveller traveller;


	public float maxTurnDegrees;

	SelleNo.CalmefenSequencePlayer boostLoopPlayer;

	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		
		soundBoostEndPool = this.GetAttribute<CalmefenSequenceEffectPool>("SoundBoostEndPool");
		soundBoostLoopPool = this.GetAttribute<CalmefenSequenceEffectPool>("SoundBoostLoopPool");
		soundBoostStartPool = this.GetAttribute<CalmefenSequenceEffectPool>("SoundBoostStartPool");

		startSound = this.GetElement<AudioSource>("*/StartSound");
		artRoot = this.GetElement<Transform>("*/ArtRoot");
		
		// The traveller is searched for among the children of this object's parent, so the truck
		// must sit under a parent.
		traveller = transform.parent.GetComponentInChildren<ChunkTraveller>();
		if (traveller == null) {
			pResultHandler(new ValidationResult { message = "no traveller", source = this });
		}
				
		ctrl = this.GetElement<BoxCar>("*/");
		pidSteering = this.GetElement<CarPIDSteering>("*/");
	}

	protected override void Update()
	{
		base.Update();
		// While a boost runs, the looping boost sound is moved with the truck every frame.
		if (boostLoopPlayer != null) {
			boostLoopPlayer.transform.position = transform.position;
		}
		
	}

	public void OnGUI()
	{
	}

	public void OnEnabled()
	{
		
	}

	public override void Setup(GameSession pGameSession, GameRoot pGameRoot, Vector3 position, float speed)
	{
		base.Setup(pGameSession, pGameRoot, position, speed);

		ctrl.paused = false;
		// The speed passed to Setup becomes the PID target velocity. The controller is unpaused so
		// that it responds.
		pidSteering.targetVelocity = speed;
	}

	public override void TurnLeft()
	{
		if (gameSession != null && gameSession.result != GameSession.GameResult.IN_PROGRESS) return;

		if (ctrl != null) {
			ctrl.Steer(-maxTurnDegrees);
		}
	}

	public override void TurnRight()
	{
		if (gameSession != null && gameSession.result != GameSession.GameResult.IN_PROGRESS) return;

		if (ctrl != null) {
			ctrl.Steer(maxTurnDegrees);
		}
	}
	

	public override void Drive()
	{
		if (gameSession != null && gameSession.result != GameSession.GameResult.IN_PROGRESS) return;

		if (pidSteering != null) {
			// Uses the fixed time step because Drive runs from FixedUpdate.
			pidSteering.UpdateSteer(ctrl, traveller.carForwardVector, Time.fixedDeltaTime);
		}
	}

	public override void Boost(float pBoostDuration)
	{
		soundBoostStartPool.PlayEffectAt(transform.position, new Quaternion());
		// The loop player is kept so EndBoost can finish it; one left from an earlier boost is
		// finished first.
		if (boostLoopPlayer != null) {
			boostLoopPlayer.Finish();
		}
		boostLoopPlayer = soundBoostLoopPool.PlayEffectAt(transform.position, new Quaternion());
		MakeInvulnerable(pBoostDuration);
		isBoosting = true;

		if (visual != null) {
			visual.boostEffect.SetActive(true);
		}
		// Scales the PID target velocity. EndBoost resets it to 1.
		pidSteering.velocityModifier = GameSession.BOOST_SPEED_MODIFIER;
		anim.Set("speed_boost", new EasyAnimate.State<float> {
			StartTime  = anim.Now(),
			duration   = pBoostDuration,
			onCompleted = EndBoost
		});
	}

	void EndBoost()
	{
		Debug.Log("EndBoost");

		if (visual != null) {
			visual.boostEffect.SetActive(false);
		}
		soundBoostEndPool.PlayEffectAt(transform.position, new Quaternion());
		// Boost sets boostLoopPlayer before it creates the state whose completion calls this
		// method, so the player is present here.
		boostLoopPlayer.Finish();
		boostLoopPlayer = null;

		isBoosting = false;
		pidSteering.velocityModifier = 1f;
	}

	
}
