/*
 * Player variant steered through RunnerPIDSteering. Turns write a fixed steer value of plus or
 * minus MAX_STEER, and a boost scales its speed modifier until an EasyAnimate state completes.
 */
using UnityEngine;
using Hello;
using Hello.Validation;

public class PlayerRunner : PlayerBehaviour
{
	RunnerPIDSteering pidSteer;

	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		artRoot = this.GetElement<Transform>("*/ArtRoot");
		startSound = this.GetElement<AudioSource>("*/StartSound");

		pidSteer = GetComponent<RunnerPIDSteering>();
		if (pidSteer == null) {
			pResultHandler(new ValidationResult{ message = "No PIDSterring on Runner", source = this });
		}
	}

	const float MAX_STEER = 20;

	CarController car;

	public override void Setup(GameSession pGameSession, GameRoot pGameRoot, Vector3 position, float speed)
	{
		base.Setup(pGameSession, pGameRoot, position, speed);
		pidSteer = GetComponent<RunnerPIDSteering>();
	}

	public override void TurnLeft()
	{
		// Input is ignored once a session exists and is no longer in progress. With no session,
		// steering still works.
		if (gameSession != null && gameSession.result != GameSession.GameResult.IN_PROGRESS) return;

		pidSteer.steer = -MAX_STEER;
	}

	public override void TurnRight()
	{
		if (gameSession != null && gameSession.result != GameSession.GameResult.IN_PROGRESS) return;

		pidSteer.steer = MAX_STEER;
	}

	public override void Drive()
	{
		
	}

	public override void Boost(float pBoostDuration)
	{
		MakeInvulnerable(pBoostDuration);
		isBoosting = true;
		pidSteer.speedModifier = GameSession.BOOST_SPEED_MODIFIER;

		// Creates a timed state lasting pBoostDuration seconds. When it completes it calls
		// EndBoost, which puts the speed modifier back to 1.
		anim.Set("speed_boost", new EasyAnimate.State<float> {
			StartTime  = anim.Now(),
			duration   = pBoostDuration,
			onCompleted = EndBoost
		});
	}

	void EndBoost()
	{
		isBoosting = false;
		pidSteer.speedModifier = 1f;
	}
}
