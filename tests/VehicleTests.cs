/*
 * Checks the runner with PID steering and a car controller, the lane runner controller and the
 * arcade car, with time advanced through StandIn. MakeRunner builds the runner hierarchy inactive
 * and activates it only after every component and PID is in place. The runner tests read heading
 * from transform.forward and speed from the rigidbody. The lane test drives ChangeLane frame by
 * frame between set limits. MakeArcadeCar places a four-wheeled car over a ground box for the
 * suspension, pause, speed, steering and side-slip checks.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The runner with its PID steering and car controller, the lane runner and the arcade car.
/// </summary>
public class VehicleTests : ComponentWorld
{
	/// <summary>A GameRoot holding a track traveller heading along pTrack and a runner set up as the scene holds it.</summary>
	static PlayerRunner MakeRunner(Vector3 pTrack)
	{
		var root = Kit.Make("GameRoot");
		// The traveller's carForwardVector is the track direction the runner follows. (1, 0, 1)
		// gives a 45 degree heading.
		Kit.Add<ChunkTraveller>(Kit.Make("Traveller", root.transform), p => p.carForwardVector = pTrack);
		var runner = Kit.Make("Runner", root.transform);
		// Kept inactive until the PIDs below are assigned, so the components already have them
		// when the object becomes active.
		runner.SetActive(false);
		Kit.Make("ArtRoot", runner.transform);
		Kit.Make("StartSound", runner.transform).AddComponent<AudioSource>();
		var player = runner.AddComponent<PlayerRunner>();
		var steering = runner.AddComponent<RunnerPIDSteering>();
		steering.steeringPID = new VectorPID(1f, 0f, 0f);
		steering.hardSteeringPID = new VectorPID(1f, 0f, 0f);
		steering.throttlePID = new VectorPID(1f, 0f, 0f);
		runner.AddComponent<CarController>();
		runner.AddComponent<Rigidbody>();
		runner.SetActive(true);
		return player;
	}

	static float Heading(Component pCar)
	{
		Vector3 forward = pCar.transform.forward;
		// Atan2(x, z) measures the angle from +z toward +x. Forward (1, 0, 1) gives 45 degrees.
		return Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
	}

	[Fact]
	public void RunnerFollowsTheTrackAtItsSpeedAndSteersWithTheArrowKeys()
	{
		var runner = MakeRunner(new Vector3(1, 0, 1));
		StandIn.Run(4f);
		// After 4 seconds the runner must be on the 45 degree track at speed 50, with its velocity
		// along its nose and no warning logged.
		Assert.Equal(45f, Heading(runner), 0);
		Assert.Equal(50f, runner.rigidbody.velocity.magnitude, 0);
		Assert.Equal(0f, Vector3.Angle(runner.transform.forward, runner.rigidbody.velocity), 0);
		Assert.DoesNotContain("[warning]", output);

		// Held right, the runner keeps 20 degrees right of the track; while it turns, its velocity
		// stays on its heading.
		StandIn.PressKey(KeyCode.RightArrow);
		StandIn.Run(0.2f);
		Assert.True(Heading(runner) > 46f);
		Assert.Equal(0f, Vector3.Angle(runner.transform.forward, runner.rigidbody.velocity), 2);
		StandIn.Run(2.8f);
		// Holding right settles at 45 + 20 = 65 degrees, holding left at 45 - 20 = 25, and
		// releasing both returns to 45.
		Assert.Equal(65f, Heading(runner), 0);
		StandIn.ReleaseKey(KeyCode.RightArrow);
		StandIn.PressKey(KeyCode.LeftArrow);
		StandIn.Run(3f);
		Assert.Equal(25f, Heading(runner), 0);
		StandIn.ReleaseKey(KeyCode.LeftArrow);
		StandIn.Run(3f);
		Assert.Equal(45f, Heading(runner), 0);
	}

	[Fact]
	public void RunnerBoostSpeedsUpAndMakesInvulnerableForItsDuration()
	{
		var runner = MakeRunner(Vector3.forward);
		var steering = runner.GetComponent<RunnerPIDSteering>();
		StandIn.Run(3f);

		runner.Boost(1.5f);
		Assert.True(runner.isBoosting && runner.isInvulnerable);
		// 1.4 seconds into a 1.5 second boost, the speed is 65 and the boost is still on.
		StandIn.Run(1.4f);
		Assert.Equal(65f, steering.currentSpeed, 0);
		Assert.True(runner.isBoosting);

		StandIn.Run(0.2f);
		// By 1.6 seconds the boost and invulnerability have ended, and speedModifier is back to 1.
		Assert.False(runner.isBoosting || runner.isInvulnerable);
		Assert.Equal(1f, steering.speedModifier);
	}

	[Fact]
	public void RunnerControllerRunsAlongTheTrackAndEasesBetweenItsLaneLimits()
	{
		var root = Kit.Make("GameRoot");
		Kit.Add<ChunkTraveller>(Kit.Make("Traveller", root.transform), p => p.carForwardVector = new Vector3(0, 0, 5));
		var runner = Kit.Make("Runner", root.transform);
		var body = Kit.Make("Body", runner.transform);
		var controller = Kit.Add<RunnerController>(runner, p => { p.minX = -3f; p.maxX = 3f; Kit.Set(p, "runSpeed", 10f); });

		StandIn.Run(1f);
		Assert.Equal(0f, Vector3.Distance(new Vector3(0, 0, 30), runner.transform.position), 3);
		Assert.Equal(Vector3.forward, body.transform.forward);

		// Steering far right stops exactly on the limit.
		for (int i = 0; i < 60; i++)
		{
			controller.ChangeLane(100f);
			StandIn.Frame();
		}
		Assert.Equal(3f, controller.position);
		Assert.Equal(3f, runner.transform.position.x, 4);

		// A short nudge left settles on its target without overshooting it.
		controller.ChangeLane(-60f);
		StandIn.Frame();
		StandIn.Run(2f);
		Assert.Equal(2f, controller.position, 3);
	}

	/// <summary>An arcade car, 1 wide and 2 long, over a ground whose top is at y = 0; its wheels as the prefab holds them.</summary>
	static ArcadeCarPhysics MakeArcadeCar(float pHeight)
	{
		Kit.Add<BoxCollider>(Kit.Make("Ground", new Vector3(0, -0.5f, 0)), p => p.size = new Vector3(100, 1, 100));
		var car = Kit.Make("Car", new Vector3(0, pHeight, 0));
		var wheelsRoot = Kit.Make("Wheels", car.transform);
		var wheels = new ArcadeCarPhysics.Wheel[4];
		string[] names = { "FL", "FR", "BL", "BR" };
		for (int i = 0; i < 4; i++)
		{
			// Even indices sit on the left (x = -0.5) and the first two at the front (z = 1). For
			// example, BR (index 3) is at (0.5, 0, -1).
			var corner = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0, i < 2 ? 1f : -1f);
			wheels[i] = new ArcadeCarPhysics.Wheel
			{
				transform = Kit.Make(names[i], wheelsRoot.transform).transform,
				basePosition = corner,
				maxPosition = corner,
				suspensionPID = new VectorPID(-20f, 0f, -4f),
			};
		}
		car.AddComponent<Rigidbody>();
		// A layer mask of -1 has every bit set, so the suspension rays hit any layer. paused is
		// false, so the suspension runs.
		return Kit.Add<ArcadeCarPhysics>(car, p => { p.paused = false; p.suspensionRaycastLayer = -1; Kit.Set(p, "wheels", wheels); });
	}

	[Fact]
	public void ArcadeCarSuspensionFindsTheGroundAndHoldsTheCarOnIt()
	{
		var car = MakeArcadeCar(-0.2f);
		StandIn.Run(0.02f);
		// The car starts 0.2 below the ground top, so within one short step the suspension must
		// push it upward.
		Assert.True(car.rigidbody.velocity.y > 0f);

		StandIn.Run(2f);
		Assert.Equal(0f, car.transform.position.y, 2);
		Assert.Equal(0f, car.rigidbody.velocity.magnitude, 2);
		// Settled at height 0, the back right wheel sits on its base corner.
		Assert.Equal(0f, Vector3.Distance(new Vector3(0.5f, 0, -1), car.transform.Find("Wheels/BR").position), 2);

		car.paused = true;
		car.transform.position = new Vector3(0, -0.2f, 0);
		StandIn.Run(0.5f);
		// While paused, a car placed 0.2 below the ground stays exactly there, so the suspension
		// does not lift it.
		Assert.Equal(-0.2f, car.transform.position.y, 4);
	}

	[Fact]
	public void ArcadeCarSetsItsSpeedTurnsWhenSteeredAndLosesSideSlip()
	{
		var car = MakeArcadeCar(0f);
		car.speed = 40f;
		car.SetSpeed(0.5f);
		// With a speed of 40, SetSpeed(0.5) gives a velocity of 20 along the car's forward +z.
		Assert.Equal(new Vector3(0, 0, 20), car.rigidbody.velocity);

		car.Steer(2f);
		StandIn.Run(0.5f);
		// A positive heading means steering turned the car toward +x.
		Assert.True(Heading(car) > 1f);

		car.rigidbody.angularVelocity = Vector3.zero;
		car.rigidbody.velocity = car.transform.right * 5f;
		StandIn.Run(0.5f);
		// After a 5 unit sideways push, half a second must bring the rear point's sideways
		// velocity within plus or minus 0.5.
		Assert.InRange(Vector3.Dot(car.rigidbody.GetPointVelocity(car.transform.TransformPoint(Vector3.back)), car.transform.right), -0.5f, 0.5f);
	}
}
