/*
 * Tests the Observer camera and the components that steer it: points of interest, pitch, yaw,
 * offsets, wobble, triggers and weight tweens. Each test builds objects with Kit and runs frames
 * with StandIn. It judges the camera by viewport projection: AssertFramed for a point centred with
 * its radius reaching the top edge, InView for merely being on screen.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Observer camera and what scenes attach around it.
/// </summary>
public class CameraTests : ComponentWorld
{
	static PointOfInterest Poi(string pName, Vector3 pPosition)
	{
		return Kit.Add<PointOfInterest>(Kit.Make(pName, pPosition));
	}

	/// <summary>An Observer at the origin looking along +z, its settings as a scene holds them.</summary>
	static Observer MakeObserver(string pName, params PointOfInterest[] pDefaults)
	{
		// Settings are assigned in Kit.Add's callback. The first test expects the camera to be
		// near its default point straight after this returns.
		return Kit.Add<Observer>(Kit.Make(pName), p =>
		{
			p.defaultPointsOfInterest = pDefaults;
			p.viewSettings = new Observer.ViewSettings();
			p.speedSettings = new Observer.SpeedSettings();
			p.occlusionSettings = new Observer.OcclusionSettings();
		});
	}

	/// <summary>The point is in the middle of the view and its radius reaches the top edge.</summary>
	static void AssertFramed(Observer pObserver, Component pPoint)
	{
		var camera = pObserver.GetComponent<Camera>();
		Vector3 centre = camera.WorldToViewportPoint(pPoint.transform.position);
		Vector3 top = camera.WorldToViewportPoint(pPoint.transform.position + camera.transform.up * pPoint.GetComponent<PointOfInterest>().radius);
		// Viewport space runs from 0 to 1 across the view. The point must sit within 0.01 of the
		// centre (0.5, 0.5). The point one radius above it, along the camera's up, must land
		// within 0.03 of the top edge at y = 1.
		Assert.True(Mathf.Abs(centre.x - 0.5f) < 0.01f && Mathf.Abs(centre.y - 0.5f) < 0.01f && Mathf.Abs(top.y - 1f) < 0.03f, centre + " " + top);
	}

	static bool InView(Observer pObserver, Component pObject)
	{
		Vector3 p = pObserver.GetComponent<Camera>().WorldToViewportPoint(pObject.transform.position);
		// z > 0 means in front of the camera; x and y must lie strictly inside the 0 to 1 viewport
		// range.
		return p.z > 0 && p.x > 0 && p.x < 1 && p.y > 0 && p.y < 1;
	}

	[Fact]
	public void ObserverSnapsOnWakeEasesAfterItsPointAndSnapsOnRequest()
	{
		var target = Poi("Target", new Vector3(3, 2, 20));
		var observer = MakeObserver("Camera", target);
		Assert.InRange(Vector3.Distance(observer.transform.position, target.transform.position), 1f, 3f);
		Assert.Same(observer, Observer.main);
		StandIn.Run(2f);
		AssertFramed(observer, target);

		Vector3 start = observer.transform.position;
		target.transform.position = new Vector3(0, 0, 60);
		StandIn.Frame();
		// The target jumped about 40 units away. Moving more than 0.1 but under 10 in one frame
		// shows easing rather than a snap.
		Assert.InRange(Vector3.Distance(start, observer.transform.position), 0.1f, 10f);
		observer.Snap();
		Assert.InRange(Vector3.Distance(target.transform.position, observer.transform.position), 1f, 3f);
	}

	[Fact]
	public void ObserveAndIgnoreWorkByObjectPathAndMetaPoint()
	{
		var observer = MakeObserver("Camera");
		var left = Kit.Make("Left", new Vector3(-6, 0, 30));
		var child = Kit.Make("Child", new Vector3(0, 5, 30), Kit.Make("Group").transform);
		var meta = Kit.Add<MetaPointOfInterest>(Kit.Make("Meta"), p => p.pointsOfInterest = new[] { Poi("A", new Vector3(0, -5, 30)) });

		observer.Observe(left, 2f);
		observer.Observe("Group/Child");
		observer.Observe(meta);
		// Observing a bare GameObject with a radius is expected to give it a PointOfInterest of
		// that radius.
		Assert.Equal(2f, left.GetComponent<PointOfInterest>().radius);
		Assert.True(observer.IsObserving(left) && observer.IsObserving("Group/Child") && observer.IsObserving(meta.pointsOfInterest[0]));
		StandIn.Run(3f);
		Assert.True(InView(observer, left.transform) && InView(observer, child.transform) && InView(observer, meta.pointsOfInterest[0]));

		observer.Ignore(left);
		observer.Ignore("Group/Child");
		observer.Ignore(meta);
		// An unknown path only logs a warning.
		observer.Observe("Nowhere");
		Assert.False(observer.IsObserving(left) || observer.IsObserving(child) || observer.IsObserving(meta.pointsOfInterest[0]));
		Assert.Contains("[warning] Could not find Game Object at: Nowhere.", output);
	}

	[Fact]
	public void PushStateStartsAnEmptySetAndPopStateRestoresTheLast()
	{
		var first = Poi("First", new Vector3(0, 0, 20));
		var second = Poi("Second", new Vector3(20, 0, 0));
		var observer = MakeObserver("Camera", first);
		StandIn.Run(2f);

		// With nothing to observe the camera stays where it is.
		observer.PushState();
		Vector3 held = observer.transform.position;
		StandIn.Run(1f);
		Assert.Equal(held, observer.transform.position);

		observer.Observe(second);
		// Trace: the first push left the set empty and Observe added Second. This push saves
		// {Second} and starts empty, then Observe adds First, and the pop brings back {Second}.
		observer.PushState();
		observer.Observe(first);
		observer.PopState();
		Assert.True(observer.IsObserving(second) && !observer.IsObserving(first));
		StandIn.Run(3f);
		AssertFramed(observer, second);

		// Popping past the bottom gives the default set again.
		observer.ClearStates();
		observer.PopState();
		Assert.True(observer.IsObserving(first) && !observer.IsObserving(second));
	}

	[Fact]
	public void YawAndPitchTurnTheCameraWhileItKeepsFraming()
	{
		var target = Poi("Target", new Vector3(0, 0, 20));
		var observer = MakeObserver("Camera", target);
		observer.viewSettings.lockRotation = true;
		Kit.Add<ObserverPitch>(observer.gameObject, p => { p.pitch = 30f; p.snap = true; });
		var yaw = Kit.Add<ObserverYaw>(observer.gameObject, p => p.snap = true);
		var leader = Kit.Make("Leader");
		leader.transform.rotation = Quaternion.Euler(0, 90, 0);
		// Pitch gives 30 degrees about x and the yaw follows the leader's 90 about y, which is the
		// expected Euler(30, 90, 0).
		Kit.Add<ObserverMatchTargetYaw>(observer.gameObject, p => { p.yaw = yaw; p.target = leader.transform; });

		StandIn.Run(3f);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(30, 90, 0), observer.transform.rotation), 1);
		AssertFramed(observer, target);
	}

	[Fact]
	public void WobbleSwaysTheOffsetsWhichMoveTheFramedCameraWithoutAddingUp()
	{
		var target = Poi("Target", new Vector3(0, 0, 20));
		var plain = MakeObserver("Plain", target);
		var wobbly = MakeObserver("Wobbly", target);
		var turn = Kit.Add<ObserverRotationOffset>(wobbly.gameObject, p => p.space = Space.Self);
		var move = Kit.Add<ObserverTranslationOffset>(wobbly.gameObject, p => p.space = Space.World);
		Kit.Add<ObserverWobble>(wobbly.gameObject, p =>
		{
			p.translationOffset = move;
			p.rotationOffset = turn;
			// Translation sways y by 0.5 × sin(2t), and rotation sways x by 4 × sin(3t + 1)
			// degrees. The comparison with the plain observer at the same Time.time shows each
			// offset is the current sway, not a running sum.
			p.translationSettings = new ObserverWobble.Settings { speed = new Vector3(0, 2, 0), amount = new Vector3(0, 0.5f, 0) };
			p.rotationSettings = new ObserverWobble.Settings { speed = new Vector3(3, 0, 0), amount = new Vector3(4, 0, 0), offset = new Vector3(1, 0, 0) };
		});

		StandIn.Run(2.5f);
		Assert.Equal(0.5f * Mathf.Sin(Time.time * 2f), wobbly.transform.position.y - plain.transform.position.y, 3);
		var tilt = Quaternion.Euler(4f * Mathf.Sin(Time.time * 3f + 1f), 0, 0);
		// The tilt is multiplied on the right because the rotation offset works in Space.Self.
		Assert.Equal(0f, Quaternion.Angle(plain.transform.rotation * tilt, wobbly.transform.rotation), 1);
	}

	[Fact]
	public void PointOfInterestTriggerObservesWhileTheNamedObjectIsInside()
	{
		var observer = MakeObserver("Camera");
		var sight = Poi("Sight", new Vector3(0, 0, 50));
		var zone = Kit.Make("Zone", new Vector3(0, 0, 10));
		Kit.Add<BoxCollider>(zone, p => { p.isTrigger = true; p.size = new Vector3(4, 4, 4); });
		Kit.Add<PointOfInterestTrigger>(zone, p => { p.pointOfInterest = sight; p.triggeredByName = "Runner"; });
		foreach (var name in new[] { "Stranger", "Runner" })
		{
			var mover = Kit.Make(name, new Vector3(0, 0, name == "Runner" ? 0 : 10));
			mover.AddComponent<BoxCollider>();
			mover.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, name == "Runner" ? 10 : 0);
		}

		// The zone spans z 8 to 12, and Runner starts at z 0 moving 10 per second. So Runner is
		// inside at about one second and past the zone by 1.5. Stranger sits inside the whole
		// time, yet observing ends, so only the named object counts.
		StandIn.Run(1f);
		Assert.True(observer.IsObserving(sight));
		StandIn.Run(0.5f);
		Assert.False(observer.IsObserving(sight));
	}

	[Fact]
	public void WeightTweenPullsThePointToTheFocalPointSoTheCameraStopsFollowing()
	{
		var target = Poi("Target", new Vector3(0, 0, 20));
		var observer = MakeObserver("Camera", target);
		var tween = Kit.Add<PointOfInterestWeightTween>(Kit.Make("Tween"), p => { p.target = target; p.to = 0f; p.duration = 0.5f; p.curve = AnimationCurve.Linear(0, 0, 1, 1); });
		StandIn.Run(2f);

		tween.Play();
		StandIn.Run(0.25f);
		// Halfway through the 0.5-second linear tween the weight reads 0.5, so the tween started
		// from 1.
		Assert.Equal(0.5f, target.weight, 1);
		StandIn.Run(0.5f);
		Assert.Equal(0f, target.weight);

		Vector3 held = observer.transform.position;
		target.transform.position = new Vector3(30, 0, 20);
		StandIn.Run(1f);
		// With weight 0 the target no longer pulls the camera, so moving it 30 units leaves the
		// camera within 0.01 of where it was.
		Assert.InRange(Vector3.Distance(held, observer.transform.position), 0f, 0.01f);
	}
}
