/*
 * Tests CalmefenSequencePlayer, the PID player and the effect pool on a sequence whose ValueAction
 * goes from 0 to 10 over 2 s, so the value reads 5 per second played. Player builds the sequence
 * object inactive, adds the player, applies the optional setup, activates it and stops game time.
 * Every check therefore depends on real time alone.
 */
using System;
using SelleNo;
using UnityEngine;
using Xunit;

/// <summary>
/// The Calmefen sequence players and the effect pool, on a sequence easing one value from 0 to 10 over 2 seconds.
/// </summary>
public class SequenceTests : ComponentWorld
{
	/// <summary>
	/// The ValueAction of the sequence made by the last Player call.
	/// </summary>
	ValueAction action;

	T Player<T>(Action<T> pSetup = null) where T : MonoBehaviour
	{
		var go = Kit.Make("Sequence");
		// Inactive while built, so the setup is applied before the player starts up.
		go.SetActive(false);
		action = Kit.AddSequence(go, 2f);
		var player = go.AddComponent<T>();
		if (pSetup != null)
		{
			pSetup(player);
		}
		go.SetActive(true);
		// Sequences run on real time.
		Time.timeScale = 0f;
		return player;
	}

	[Fact]
	public void PlayerPlaysThroughInRealTimeAndCallsOnCompleteOnce()
	{
		var player = Player<CalmefenSequencePlayer>();
		int completed = 0;
		player.Play(() => completed++);

		StandIn.Run(1f);
		// One second of the two-second run gives 5.
		Assert.Equal(5f, action.value, 1);
		Assert.True(player.isPlaying);

		StandIn.Run(1.1f);
		Assert.Equal(10f, action.value, 3);
		Assert.False(player.isPlaying);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void PlayerPausesResumesAndStopsWithoutOnComplete()
	{
		var player = Player<CalmefenSequencePlayer>();
		int completed = 0;
		player.Play(() => completed++);
		StandIn.Run(0.5f);

		player.Pause();
		StandIn.Run(1f);
		// Paused after 0.5 s, the value holds at 2.5 however much time passes.
		Assert.Equal(2.5f, action.value, 1);

		// Play resumes a paused player where it was.
		player.Play();
		StandIn.Run(0.5f);
		Assert.Equal(5f, action.value, 1);

		// SetPlaying(false) holds the value; PlayPause then resumes, and 0.5 s more brings it from
		// 5 to 7.5.
		player.SetPlaying(false);
		StandIn.Run(0.5f);
		Assert.Equal(5f, action.value, 1);
		player.PlayPause();
		StandIn.Run(0.5f);
		Assert.Equal(7.5f, action.value, 1);

		// Stop holds the value where it is and never calls onComplete.
		player.Stop();
		StandIn.Run(2f);
		Assert.Equal(7.5f, action.value, 1);
		Assert.False(player.isPlaying);
		Assert.Equal(0, completed);

		player.Pause();
		Assert.Contains("[warning] Ignored pause call on sequence that is not playing.", output);
	}

	[Fact]
	public void PlayerFinishCallsOnCompleteAndJumpsToTheEnd()
	{
		var player = Player<CalmefenSequencePlayer>();
		float seenByCallback = -1;
		player.Play(() => seenByCallback = action.value);
		StandIn.Run(0.5f);

		player.Finish();

		// Finish runs onComplete before jumping to the end: the callback saw 2.5, and the value
		// afterwards is 10.
		Assert.Equal(2.5f, seenByCallback, 1);
		Assert.Equal(10f, action.value, 3);
		Assert.False(player.isPlaying);
	}

	[Fact]
	public void LoopingPlayerStartsOverWithoutCompleting()
	{
		var player = Player<CalmefenSequencePlayer>(p => p.loop = true);
		int completed = 0;
		player.Play(() => completed++);

		StandIn.Run(3f);
		Assert.True(player.isPlaying);
		// Three seconds on a two-second loop is one second into the second pass, so the value is
		// about 5.
		Assert.InRange(action.value, 4f, 6f);
		Assert.Equal(0, completed);
	}

	[Fact]
	public void NegativeSpeedPlaysBackwardAndToggleTurnsAround()
	{
		var player = Player<CalmefenSequencePlayer>(p => p.speed = -1f);
		// SampleEnd puts the value at 10 without playing. At speed -1, 0.5 s brings it back to
		// 7.5. Toggle turns it forward, and 1 s from 7.5 reaches the end at 10.
		player.SampleEnd();
		Assert.Equal(10f, action.value, 3);

		player.Play();
		StandIn.Run(0.5f);
		Assert.Equal(7.5f, action.value, 1);

		player.Toggle();
		StandIn.Run(1f);
		Assert.Equal(10f, action.value, 1);

		player.Stop();
		player.SampleStart();
		Assert.Equal(0f, action.value, 3);
	}

	[Fact]
	public void PIDPlayerFollowsItsTargetPosition()
	{
		// Proportional gain only. position is the fraction of the sequence, so a target of 0.5
		// gives a value of 5 and 0.2 gives 2.
		var player = Player<CalmefenSequencePIDPlayer>(p => p.pid = new VectorPID(4f, 0f, 0f));

		player.targetPosition = 0.5f;
		StandIn.Run(3f);
		Assert.Equal(0.5f, player.position, 2);
		Assert.Equal(5f, action.value, 1);

		player.targetPosition = 0.2f;
		StandIn.Run(3f);
		Assert.Equal(2f, action.value, 1);
	}

	[Fact]
	public void EffectPoolPlaysAnEffectAtAPositionAndTakesItBackWhenDone()
	{
		var pool = Kit.EffectPool("Puff", 2f);
		Time.timeScale = 0f;

		var effect = pool.PlayEffectAt(new Vector3(1, 2, 3), Quaternion.identity);
		Assert.Equal(new Vector3(1, 2, 3), effect.transform.position);
		Assert.True(effect.gameObject.activeSelf && effect.isPlaying);
		Assert.Equal(1, pool.inUse);

		StandIn.Run(2.1f);
		// By 2.1 s the effect's two-second sequence has ended, so it is deactivated and back in
		// the pool.
		Assert.Equal(10f, effect.GetComponent<ValueAction>().value, 3);
		Assert.False(effect.gameObject.activeSelf);
		Assert.Equal(0, pool.inUse);
		// Without an orientation, the effect is unrotated.
		Assert.Same(effect, pool.PlayEffectAt(Vector3.zero));
		Assert.True(effect.transform.rotation == Quaternion.identity);
	}
}
