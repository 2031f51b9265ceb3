/*
 * Checks the rules of play on a game booted through the GameWorld helpers, which start a mission,
 * move the player aside and put road entities on it. The tests read game, mission and pool state,
 * and check sounds and effects by name, after each simulated step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of play: the meter's bounds and the loss, damage once per car, the combo count, the
/// goal after the coin total and the result digits.
/// </summary>
public class GameRulesTests : GameWorld
{
	[Fact]
	public void TheMeterStaysInItsBoundsAndAtZeroTheGameIsLostOnceWhileTheRunnerHasNoMeter()
	{
		Start(0);
		Aside();
		// One box would lift 0.999 past 1, so the meter is clamped at 1.
		game.sweetoMeter = 0.999f;
		Touch("Box");
		Assert.Equal(1f, game.sweetoMeter);

		// 0.1 minus a rock's cost would go negative, so the meter is clamped at 0 and the loss
		// begins.
		game.sweetoMeter = 0.1f;
		Touch("ObstacleCherry");
		Assert.Equal(0f, game.sweetoMeter);
		Assert.Equal(GameSession.GameResult.LOSING, game.result);
		// Decided: nothing heals or counts any more.
		Touch("Box");
		Assert.Equal(0f, game.sweetoMeter);
		// The count is still the box from before the loss.
		Assert.Equal(1, game.coinsTaken);
		// The loss stays LOSING for LOSING_TIME and becomes LOST once the result state is reached.
		StandIn.Run(GameSession.LOSING_TIME);
		Assert.True(Reaches<StateResult>(0.1f));
		Assert.Equal(GameSession.GameResult.LOST, game.result);

		// In mission 1, a rock leaves the meter at the sweet spot, yet the cargo damage is still
		// recorded.
		Start(1);
		Aside();
		Touch("ObstacleCherry");
		Assert.Equal(GameSession.SWEET_SPOT, game.sweetoMeter);
		Assert.False(game.mission.noCargoDamage);
	}

	[Fact]
	public void EachTrafficCarDamagesThePlayerOnlyOnce()
	{
		Start(0);
		Aside();
		float meter = game.sweetoMeter;
		Traffic[] cars = Cars();
		Touch(cars[0]);
		cars[0].transform.position += Vector3.forward * 20f;
		StandIn.Run(0.05f);
		// The second touch of the same car costs nothing, so the meter falls by only 0.1 per car.
		Touch(cars[0]);
		Assert.Equal(meter - 0.1f, game.sweetoMeter, 2);

		Touch(cars[1]);
		Assert.Equal(meter - 0.2f, game.sweetoMeter, 2);
	}

	[Fact]
	public void TheFifthPickupInARowStartsACombo_ARockOrItsEndStartsTheCountAgain()
	{
		Start(0);
		Aside();
		for (int i = 1; i <= 4; i++)
		{
			Touch("Box");
			// Each of the first four pickups plays the chain sound numbered by its place in the
			// row.
			Assert.True(Playing("SoundPickupChainPool" + i));
		}
		Assert.False(Playing("BoxComboEffectPool"));
		Touch("Box");
		Assert.True(Playing("BoxComboEffectPool") && Playing("SoundPickupChainPool4"));

		// The combo lasts its three seconds from the last pickup.
		StandIn.Run(3.1f);
		Touch("Box");
		Assert.True(Playing("SoundPickupChainPool1") && !Playing("BoxComboEffectPool"));

		Touch("Box");
		// The rock resets the count: a second later, the next box plays chain sound 1 again.
		Touch("ObstacleCherry");
		StandIn.Run(1.1f);
		Touch("Box");
		Assert.True(Playing("SoundPickupChainPool1") && !Playing("SoundPickupChainPool2"));
	}

	[Fact]
	public void TheGoalIsPlacedOnTheRoadOnceTheMissionsCoinsHaveBeenSpawned()
	{
		Start(1, p => p.coinsTotal = 6);
		Transform goal = session.chunkLevelDesign.goal.transform;
		for (float time = 0f; time < 5f && !game.goalSpawned; time += StandIn.frameTime)
		{
			// Until the goal spawns, it is parked far below the road.
			Assert.Equal(-10000f, goal.position.y);
			StandIn.Frame();
		}
		Assert.Equal(6, game.coinsSpawned);
		Vector3 placed = goal.position;
		Assert.True(placed.y == 0f && placed.z > player.transform.position.z);

		StandIn.Run(2f);
		Assert.Equal(placed, goal.position);
		Assert.Equal(6, game.coinsSpawned);
	}

	[Fact]
	public void TheCounterAndTheResultShowTheLastThreeDigitsOfTheTakenAndTotalCoins()
	{
		Mission mission = Start(1);
		Aside();
		// Of 1234 coins, the counter shows 234, and 257 taken shows as 257.
		mission.coinsTotal = 1234;
		game.coinsTaken = 257;
		StandIn.Frame();
		Assert.Equal("257/234", Counter());

		Win();
		ViewResultWin view = View<ViewResultWin>();
		Assert.Equal("257234", string.Concat(new tk2dTextMesh[] { view.number1, view.number2, view.number3, view.number4, view.number5, view.number6 }.Select(p => p.text)));
		Assert.False(mission.extraMile);
	}
}
