/*
 * Checks that each tween sequence kind drives its target (transform position, rotation and scale,
 * scene fog, a light, a material, a global shader float or an audio volume) from a start value to
 * an end value along its curve. Tween builds every sequence on a new object with a shared duration
 * and an ease-in-out curve, and sets Time.timeScale to zero first, so any movement comes from time
 * that scaling does not touch. AssertPlays is the common script: it plays, samples a quarter of
 * the way in, cuts the play short by deactivating, then replays to the end. Punch and shake tests
 * instead use a curve that returns to zero and check that the target ends back at rest.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Every *TweenSequence played through HelloSequence.Play with the game's time stopped: tweens run on real time.
/// </summary>
public class TweenTests : ComponentWorld
{
	/// <summary>
	/// Used both as every tween's duration and to time the checkpoints, so changing it moves all of
	/// them together.
	/// </summary>
	const float DURATION = 1.2f;

	/// <summary>The tween on an object of its own, eased in and out over DURATION; the game's time stops.</summary>
	static T Tween<T>(Action<T> pSetup) where T : TweenSequenceBase
	{
		// Scaled time is stopped before the sequence exists, so a tween that ran on scaled time
		// would stay at its start and fail the quarter-way check.
		Time.timeScale = 0f;
		// pSetup runs after the defaults, so a test can still replace the curve, as the punch and
		// shake tests do with Hump.
		return Kit.Add<T>(Kit.Make(typeof(T).Name), p =>
		{
			p.duration = DURATION;
			p.curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			pSetup(p);
		});
	}

	/// <summary>
	/// Flattens vectors and loose floats into arrays, so one AssertNear can compare any mix of
	/// components.
	/// </summary>
	static float[] V(Vector3 p) { return new[] { p.x, p.y, p.z }; }
	static float[] V(params float[] p) { return p; }

	static void AssertNear(float[] pExpected, float[] pActual, float pCurve = 1f, float[] pFrom = null)
	{
		for (int i = 0; i < pExpected.Length; i++)
		{
			// With pFrom given, the expected value is pFrom blended toward pExpected by pCurve.
			// For example, from 0 to 8 with pCurve 0.25 gives 0 + 8 * 0.25 = 2.
			float expected = pFrom == null ? pExpected[i] : pFrom[i] + (pExpected[i] - pFrom[i]) * pCurve;
			Assert.True(Math.Abs(expected - pActual[i]) < 2e-3f, string.Format("[{0}] expected {1} but was {2}", i, expected, pActual[i]));
		}
	}

	/// <summary>
	/// pFrom right after Play, the curve's value a quarter of the way in, pTo at once when the play is cut short
	/// by deactivating the tween; then a second play runs to pTo.
	/// </summary>
	static void AssertPlays(TweenSequenceBase pTween, Func<float[]> pRead, float[] pFrom, float[] pTo)
	{
		pTween.Play();
		AssertNear(pFrom, pRead());
		StandIn.Run(DURATION / 4f);
		// A quarter of DURATION in, each component must sit at the curve's value at 0.25 between
		// pFrom and pTo, not at a linear or unfinished position.
		AssertNear(pTo, pRead(), pTween.curve.Evaluate(0.25f), pFrom);
		// Deactivating mid-play must snap the target straight to pTo and leave the tween not
		// playing.
		pTween.gameObject.SetActive(false);
		AssertNear(pTo, pRead());
		Assert.False(pTween.isPlaying);

		pTween.gameObject.SetActive(true);
		pTween.Play();
		// Stopping 0.05 before the end must find the tween still playing. The following 0.1 takes
		// it 0.05 past the end, where it must have stopped exactly on pTo.
		StandIn.Run(DURATION - 0.05f);
		Assert.True(pTween.isPlaying);
		StandIn.Run(0.1f);
		AssertNear(pTo, pRead());
		Assert.False(pTween.isPlaying);
	}

	[Fact]
	public void PositionTweensMoveTheTarget()
	{
		var target = Kit.Make("Target", new Vector3(1, 0, 0)).transform;
		var to = Tween<PositionToTweenSequence>(p => { p.target = target; p.local = false; p.to = new Vector3(1, 4, 8); });
		AssertPlays(to, () => V(target.position), V(1, 0, 0), V(1, 4, 8));

		// Relative values are offsets from where the target was at initialize.
		var fromTo = Tween<PositionFromToTweenSequence>(p => { p.target = target; p.isRelative = true; p.from = new Vector3(0, 2, 0); p.to = new Vector3(0, 0, -4); });
		// The first tween left the target at (1, 4, 8), so the relative offsets run from (1, 6, 8)
		// to (1, 4, 4).
		AssertPlays(fromTo, () => V(target.localPosition), V(1, 6, 8), V(1, 4, 4));
	}

	[Fact]
	public void RotationTweensTurnTheTarget()
	{
		var target = Kit.Make("Target").transform;
		var to = Tween<RotationToTweenSequence>(p => { p.target = target; p.to = new Vector3(0, 90, 0); });
		AssertPlays(to, () => V(target.localEulerAngles), V(0, 0, 0), V(0, 90, 0));

		// Each angle is eased on its own, so 0 to 270 turns through 135 rather than back by 90.
		var fromTo = Tween<RotationFromToTweenSequence>(p => { p.target = target; p.local = false; p.to = new Vector3(0, 270, 0); });
		AssertPlays(fromTo, () => V(target.eulerAngles), V(0, 0, 0), V(0, 270, 0));
	}

	[Fact]
	public void ScaleTweensResizeTheTarget()
	{
		var target = Kit.Make("Target").transform;
		target.localScale = new Vector3(2, 2, 2);
		var to = Tween<ScaleToTweenSequence>(p => { p.target = target; p.to = new Vector3(1, 3, 5); });
		AssertPlays(to, () => V(target.localScale), V(2, 2, 2), V(1, 3, 5));

		// Relative values multiply the scale the target had at initialize.
		var fromTo = Tween<ScaleFromToTweenSequence>(p => { p.target = target; p.isRelative = true; p.from = Vector3.one; p.to = new Vector3(1.5f, 1, 0.5f); });
		// The first tween left the scale at (1, 3, 5). Multiplied by from (1, 1, 1) and by to
		// (1.5, 1, 0.5), it starts at (1, 3, 5) and ends at (1.5, 3, 2.5).
		AssertPlays(fromTo, () => V(target.localScale), V(1, 3, 5), V(1.5f, 3, 2.5f));
	}

	/// <summary>A curve out to 1 at the middle and back to 0.</summary>
	static AnimationCurve Hump()
	{
		// Keys at 0, 0.5 and 1 put the peak at DURATION / 2 and the end back at zero, so punches
		// and shakes finish where they began.
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
	}

	[Fact]
	public void PunchTweensGoOutAlongTheCurveAndBackToRest()
	{
		var target = Kit.Make("Target", new Vector3(1, 1, 1)).transform;
		Tween<PositionPunchTweenSequence>(p => { p.target = target; p.curve = Hump(); p.direction = new Vector3(0, 3, 4); p.magnitude = 10f; }).Play();
		Tween<RotationPunchTweenSequence>(p => { p.target = target; p.curve = Hump(); p.amplitude = new Vector3(0, 40, 0); }).Play();
		Tween<ScalePunchTweenSequence>(p => { p.target = target; p.curve = Hump(); p.amplitude = new Vector3(0.5f, 0, 0); }).Play();

		StandIn.Run(DURATION / 2f);
		// Direction (0, 3, 4) has length 5. Normalised to (0, 0.6, 0.8) and scaled by magnitude
		// 10, it gives (0, 6, 8), and added to (1, 1, 1) this is (1, 7, 9).
		AssertNear(V(1, 7, 9), V(target.localPosition));
		// DeltaAngle maps the 0 to 360 reading into plus or minus 180. The yaw must have moved,
		// but no further than the 40 degree amplitude.
		Assert.InRange(Math.Abs(Mathf.DeltaAngle(0f, target.localEulerAngles.y)), 0.1f, 40.01f);
		AssertNear(V(1.5f, 1, 1), V(target.localScale));

		StandIn.Run(DURATION);
		// A full DURATION later, all nine components are back at the rest values.
		AssertNear(V(1, 1, 1, 0, 0, 0, 1, 1, 1), V(target.localPosition.x, target.localPosition.y, target.localPosition.z, target.localEulerAngles.x, target.localEulerAngles.y, target.localEulerAngles.z, target.localScale.x, target.localScale.y, target.localScale.z));
	}

	[Fact]
	public void ShakeTweensJitterWithinTheirAmplitudeAndSettleAtRest()
	{
		var target = Kit.Make("Target", new Vector3(5, 0, 0)).transform;
		Tween<PositionShakeTweenSequence>(p => { p.target = target; p.curve = Hump(); p.amplitude = new Vector3(0, 2, 0); }).Play();
		Tween<RotationShakeTweenSequence>(p => { p.target = target; p.curve = Hump(); p.amplitude = new Vector3(0, 0, 10); }).Play();
		Tween<ScaleShakeTweenSequence>(p => { p.target = target; p.curve = Hump(); p.amplitude = new Vector3(0.5f, 0, 0); }).Play();

		bool moved = false;
		// Thirty single frames sample the shakes. Every frame, x and z must stay exactly as set
		// and each shaken value must stay within its amplitude.
		for (int i = 0; i < 30; i++)
		{
			StandIn.Frame();
			Vector3 p = target.localPosition;
			float roll = Mathf.DeltaAngle(0f, target.localEulerAngles.z);
			float width = target.localScale.x;
			Assert.True(p.x == 5 && p.z == 0 && Math.Abs(p.y) <= 2f && Math.Abs(roll) <= 10.01f && Math.Abs(width - 1f) <= 0.5f);
			// Counts a frame only when all three shakes are off rest at once, so a shake that
			// never moves fails the assert below.
			moved |= p.y != 0 && roll != 0 && width != 1;
		}
		Assert.True(moved);

		StandIn.Run(DURATION);
		// After the play, position, roll, yaw and width are back at rest.
		AssertNear(V(5, 0, 0, 0, 1), V(target.localPosition.x, target.localPosition.y, target.localEulerAngles.z, target.localEulerAngles.y, target.localScale.x));
	}

	[Fact]
	public void FogTweensSetTheSceneFog()
	{
		// Known fog values are set first, because AssertPlays expects the tween to start from the
		// scene's current fog.
		RenderSettings.fog = false;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogDensity = 0.5f;
		RenderSettings.fogStartDistance = 10f;
		RenderSettings.fogEndDistance = 50f;
		Func<float[]> fog = () => V(RenderSettings.fogDensity, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance, RenderSettings.fogColor.r);

		var to = Tween<FogToTweenSequence>(p => { p.to = new FogToTweenSequence.FogSettings { color = Color.red, exponentialDensity = 2f, linearStart = 20f }; p.fogMode = FogMode.Linear; });
		// Density goes to 2 and start distance to 20, and the red channel goes from black's 0 to
		// red's 1.
		AssertPlays(to, fog, V(0.5f, 10, 50, 0), V(2, 20, 100, 1));
		// Playing must also switch fog on and apply the tween's Linear mode.
		Assert.True(RenderSettings.fog);
		Assert.Equal(FogMode.Linear, RenderSettings.fogMode);

		var fromTo = Tween<FogFromToTweenSequence>(p =>
		{
			p.from = new FogFromToTweenSequence.FogSettings { color = Color.black, exponentialDensity = 0f, linearEnd = 10f };
			p.to = new FogFromToTweenSequence.FogSettings { exponentialDensity = 3f, linearStart = 5f, linearEnd = 20f };
		});
		AssertPlays(fromTo, fog, V(0, 0, 10, 0), V(3, 5, 20, 1));
		// This tween sets no fogMode, and the mode must end as ExponentialSquared.
		Assert.Equal(FogMode.ExponentialSquared, RenderSettings.fogMode);
	}

	[Fact]
	public void LightTweensChangeColourAndIntensity()
	{
		var light = Kit.Add<Light>(Kit.Make("Light"), p => { p.color = Color.black; p.intensity = 1f; });
		Func<float[]> read = () => V(light.intensity, light.color.g);

		var to = Tween<LightToTweenSequence>(p => { p.lightTarget = light; p.to = new LightToTweenSequence.LightSettings { color = Color.green, intensity = 5f }; });
		// Intensity goes from 1 to 5, and the green channel from 0 to 1.
		AssertPlays(to, read, V(1, 0), V(5, 1));

		var fromTo = Tween<LightFromToTweenSequence>(p =>
		{
			p.lightTarget = light;
			p.from = new LightFromToTweenSequence.LightSettings { intensity = 2f };
			p.to = new LightFromToTweenSequence.LightSettings { color = Color.black, intensity = 0f };
		});
		AssertPlays(fromTo, read, V(2, 1), V(0, 0));
	}

	[Fact]
	public void MaterialTweensWriteTheSharedMaterialOrTheirOwnCopy()
	{
		var material = new Material(Shader.Find("Diffuse"));
		material.SetColor("_Tint", Color.black);
		material.SetFloat("_Glow", 1f);
		var first = Kit.Add<MeshRenderer>(Kit.Make("First"), p => p.sharedMaterial = material);
		var second = Kit.Add<MeshRenderer>(Kit.Make("Second"), p => p.sharedMaterial = material);

		var colour = Tween<MaterialColorToTweenSequence>(p => { p.target = first; p.propertyName = "_Tint"; p.to = Color.blue; });
		// The tween targets the first renderer but the value is read through the second, so the
		// change must land on the material both share.
		AssertPlays(colour, () => V(second.sharedMaterial.GetColor("_Tint").b), V(0), V(1));

		// Not shared: only this renderer's own copy changes.
		var value = Tween<MaterialValueToTweenSequence>(p => { p.target = first; p.shared = false; p.propertyName = "_Glow"; p.to = 3f; });
		AssertPlays(value, () => V(first.material.GetFloat("_Glow")), V(1), V(3));
		// The second renderer's shared material keeps its glow of 1, so the unshared tween wrote
		// only to the first renderer's own material.
		Assert.Equal(1f, second.sharedMaterial.GetFloat("_Glow"));
	}

	[Fact]
	public void ShaderFloatTweenSetsTheGlobalValue()
	{
		var tween = Tween<ShaderFloatFromToTweenSequence>(p => { p.propertyName = "_Bend"; p.from = -2f; p.to = 6f; });
		// No target is set: the tween writes the global float, read back through
		// Shader.GetGlobalFloat.
		AssertPlays(tween, () => V(Shader.GetGlobalFloat("_Bend")), V(-2), V(6));
	}

	[Fact]
	public void SoundVolumeTweensFadeTheSource()
	{
		var source = Kit.Add<AudioSource>(Kit.Make("Source"), p => p.volume = 0.2f);
		AssertPlays(Tween<SoundVolumeToTweenSequence>(p => { p.target = source; p.to = 1f; }), () => V(source.volume), V(0.2f), V(1));
		// The first play leaves the volume at 1, which matches this tween's own from value.
		AssertPlays(Tween<SoundVolumeFromToTweenSequence>(p => { p.target = source; p.from = 1f; p.to = 0f; }), () => V(source.volume), V(1), V(0));
	}
}
