using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Base of the gameplay tests: the booted game, a mission played from the end of its dialogue, and
/// road entities and cars put on the player.
/// </summary>
public abstract class GameWorld : TestWorld
{
	protected static UDAppSession session { get { return GameHost.session; } }
	protected static GameSession game { get { return session.gameSession; } }
	protected static PlayerBehaviour player { get { return session.gameRoot.currentPlayer; } }

	protected static Mission Mission(int pIndex)
	{
		return AttributeDatabase.instance.GetAttribute<Mission>(string.Format("Mission_{0:d2}", pIndex));
	}

	protected static T View<T>() where T : View
	{
		return session.viewManager.GetView<T>();
	}

	protected static bool Showing<T>() where T : View
	{
		return session.viewManager.GetShowingViews().Contains(View<T>());
	}

	/// <summary>
	/// Boots, opens the preview of mission pIndex (pSetup may change the mission first), presses Play
	/// and skips the dialogue, which sets the level up.
	/// </summary>
	protected static Mission Start(int pIndex, Action<Mission> pSetup = null)
	{
		GameHost.Setup();
		Mission mission = Mission(pIndex);
		mission.levelIndex = pIndex;
		if (pSetup != null)
		{
			pSetup(mission);
		}
		UDRunner.autostartState = new StateLevelPreview(mission);
		Assert.True(Reaches<StateLevelPreview>(3f));
		Play("click ButtonPlay", "click ButtonSkip");
		Assert.True(Reaches<StateGamePlayingBase>(3f));
		return mission;
	}

	protected static void Play(params string[] pCommands)
	{
		foreach (string command in pCommands)
		{
			Assert.DoesNotContain("error:", CommandRunner.Execute(command));
		}
	}

	/// <summary>
	/// Runs frames until the current state is a T, for at most pSeconds.
	/// </summary>
	protected static bool Reaches<T>(float pSeconds)
	{
		for (float time = 0f; time < pSeconds && !(session.currentState is T); time += StandIn.frameTime)
		{
			StandIn.Frame();
		}
		return session.currentState is T;
	}

	/// <summary>
	/// Moves the player beside the road's coins, rocks and traffic lanes, so nothing hits it by chance.
	/// </summary>
	protected static void Aside()
	{
		player.transform.position = new Vector3(12f, 1f, player.transform.position.z);
		StandIn.Run(0.2f);
	}

	/// <summary>
	/// A road entity from the pool pKey, shown in the game and put on the player.
	/// </summary>
	protected static RoadEntity Touch(string pKey)
	{
		RoadEntity entity = HelloPool.Get(pKey).GetComponent<RoadEntity>();
		entity.Show(game);
		return Touch(entity);
	}

	protected static T Touch<T>(T pThing) where T : Component
	{
		pThing.transform.position = player.transform.position;
		StandIn.Run(0.05f);
		return pThing;
	}

	protected static Traffic[] Cars()
	{
		return ((Traffic[])Object.FindObjectsOfType(typeof(Traffic))).Where(p => !p.isPooled).ToArray();
	}

	protected static string Counter()
	{
		ViewHUD hud = View<ViewHUD>();
		return hud.labelCoinCount0a.text + hud.labelCoinCount1a.text + hud.labelCoinCount2a.text + "/" + hud.labelCoinCount3.text + hud.labelCoinCount4.text + hud.labelCoinCount5.text;
	}

	/// <summary>
	/// Whether a sound or effect of the pool pName is playing.
	/// </summary>
	protected static bool Playing(string pName)
	{
		return ((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource))).Any(p => p.name.StartsWith(pName) && p.isPlaying)
			|| ((ParticleSystem[])Object.FindObjectsOfType(typeof(ParticleSystem))).Any(p => p.name.StartsWith(pName) && p.isPlaying);
	}

	/// <summary>
	/// Drains the meter to nearly nothing and drives the truck onto a rock: the game is lost.
	/// </summary>
	protected static void Lose()
	{
		game.sweetoMeter = 0.05f;
		Touch("ObstacleCherry");
		Assert.True(Reaches<StateResult>(2f));
	}

	/// <summary>
	/// Drives the player into the goal line and waits for the result.
	/// </summary>
	protected static void Win()
	{
		Touch(session.chunkLevelDesign.goal);
		Assert.True(Reaches<StateResult>(3f));
		StandIn.Run(1f);
	}

	public override void Dispose()
	{
		string log = output;
		int thrown = StandIn.exceptionCount;
		TeaserSettings.teaser = TeaserSettings.Teaser.FULL_VERSION;
		Globalizer.selectedLanguage = Globalizer.Language.NONE;
		base.Dispose();
		Assert.True(thrown == 0, log);
	}
}

/// <summary>
/// Trucker and runner play, pause, results and the end screens, played through the program.
/// </summary>
public class GameplayTests : GameWorld
{
	[Fact]
	public void TheTruckDrivesAlongChunksSpawnedAheadAndTrimmedBehindWithTheirBoxesRocksAndTraffic()
	{
		Start(0, p => p.coinsTotal = 500);
		Assert.Equal("IntroTheme", session.chunkTerrainTheme.name);
		Assert.Equal("DifficultyEasy", session.chunkLevelDesign.name);
		Assert.Equal("Quester_1", player.name);
		Assert.False(player.transform.parent.Find("Runner").gameObject.activeSelf);

		// Eight road chunks and twelve difficulty chunks cover 1000 units only while the ones behind go back.
		StandIn.Run(10f);
		Object[] early = Object.FindObjectsOfType(typeof(HelloPooledPrefab));
		StandIn.Run(10f);
		// The boxes and rocks left behind went back to HelloPool, and some of them are out again.
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(HelloPooledPrefab)).Intersect(early));
		Assert.True(player.transform.position.z > 900f && player.rigidbody.velocity.z > 45f);
		ChunkTraveller traveller = session.gameRoot.traveller;
		Assert.True(traveller.currentSplineChunk.transform.position.z > 800f);
		Assert.True(traveller.GetNextChunk(traveller.currentSplineChunk).transform.position.z > player.transform.position.z);
		Chunk[] hand = session.chunkLevelDesign.deck.hand.ToArray();
		Assert.True(hand.First().endAnchor.position.z > player.transform.position.z - 60f && hand.Last().transform.position.z > player.transform.position.z + 50f);
		Assert.DoesNotContain("Deck is empty", output);

		RoadEntity[] ahead = ((RoadEntity[])Object.FindObjectsOfType(typeof(RoadEntity))).Where(p => p.transform.position.z > player.transform.position.z).ToArray();
		Assert.Contains(ahead, p => p is CoinEntity && p.name == "Box");
		Assert.DoesNotContain(ahead, p => p.name == "Coin");
		Assert.Contains(ahead, p => p is RockEntity);
		Assert.NotEmpty(Cars());

		// A spawner whose deck is empty reports it and stops.
		ChunkSpawnerGraphic dry = Kit.Add<ChunkSpawnerGraphic>(Kit.Make("DrySpawner"));
		dry.CreateNewChunks(new Plane(Vector3.forward, Vector3.zero), 100f);
		Assert.Contains("No chunks in deck", output);
	}

	[Fact]
	public void TheHudButtonsAndTheArrowKeysSteerAndTheRoadsEdgesHoldThePlayer()
	{
		// From a fresh save through the menu, as a player starts.
		GameHost.Setup();
		Play("wait 3", "click ButtonStart", "wait 6", "click Level_00", "wait 2", "click ButtonPlay", "wait 2", "click ButtonSkip", "wait 2");
		Play("hold ButtonSteerLeft 0.5", "wait 1");
		float x = player.transform.position.x;
		Assert.True(x < -1f);
		// Once steered, the player holds its new lane.
		Play("wait 2");
		Assert.InRange(player.transform.position.x, x - 0.3f, x + 0.3f);
		Play("holdkey RightArrow 1", "wait 0.5");
		Assert.True(player.transform.position.x > x + 2f);

		Play("holdkey RightArrow 3");
		Assert.InRange(player.transform.position.x, 10f, 13.5f);
		// The edge turns it without slowing it down.
		Assert.True(player.rigidbody.velocity.magnitude > 40f);
		// From the edge it steers back toward the centre.
		Play("holdkey LeftArrow 1", "wait 0.5");
		Assert.True(player.transform.position.x < 11f);
	}

	[Fact]
	public void BoostIsOfferedFromTheSweetSpotAndSpeedsThePlayerForThreeSecondsAtACostOfATenth()
	{
		Start(0);
		Aside();
		UDButton boost = View<ViewHUD>().buttonBoost;
		game.sweetoMeter = 0.5f;
		StandIn.Run(0.05f);
		Assert.False(boost.enabled);
		game.sweetoMeter = 0.6f;
		StandIn.Run(0.05f);
		Assert.True(boost.enabled);

		Play("click ButtonBoost", "wait 1");
		Assert.True(player.isBoosting && player.isInvulnerable && View<ViewHUD>().isShowingBoostGage);
		Assert.True(player.rigidbody.velocity.z > 60f);
		Assert.False(boost.enabled);
		Play("wait 2");
		Assert.False(player.isBoosting || player.isInvulnerable);
		Assert.Equal(-1f, View<ViewHUD>().boostGageMeter.progress);
		Assert.Equal(0.5f, game.sweetoMeter, 2);
	}

	[Fact]
	public void TheMeterRefillsAndRocksAndTrafficCostItUnlessInvulnerableShakingTheHud()
	{
		Start(0);
		Aside();
		float meter = game.sweetoMeter;
		StandIn.Run(1f);
		Assert.Equal(meter + 0.007f, game.sweetoMeter, 3);

		Touch("ObstacleCherry");
		Assert.Equal(meter - 0.193f, game.sweetoMeter, 2);
		Assert.False(game.mission.noCargoDamage);
		Assert.True(View<ViewHUD>().sequenceDamageShake.isPlaying);

		Touch(Cars()[0]);
		Assert.Equal(meter - 0.293f, game.sweetoMeter, 2);

		player.MakeInvulnerable(1f);
		Touch("ObstacleCherry");
		Touch(Cars().First(p => !p.GetComponent<NPCCollisionHandler>().damagedPlayer));
		Assert.Equal(meter - 0.293f, game.sweetoMeter, 2);
	}

	[Fact]
	public void PickupsCountOnceHealPlayTheirChainAndTheLastSetsExtraMileWhileCandiesScaleForAWhile()
	{
		Mission mission = Start(0);
		Aside();
		mission.coinsTotal = 2;
		float meter = game.sweetoMeter;
		RoadEntity box = Touch("Box");
		Assert.Equal(1, game.coinsTaken);
		Assert.Equal("001/002", Counter());
		Assert.Equal(meter + 0.007f, game.sweetoMeter, 3);
		Assert.True(Playing("SoundPickupChainPool1") && Playing("BoxEffectPool"));
		box.gameObject.SetActive(true);
		Touch(box);
		Assert.Equal(1, game.coinsTaken);
		Assert.False(mission.extraMile);
		Touch("Box");
		Assert.True(mission.extraMile);

		Touch("CandyLarge");
		StandIn.Run(2f);
		Assert.True(player.transform.localScale.x > 1.5f);
		StandIn.Run(4f);
		Assert.True(player.transform.localScale.x < 1.3f);
	}

	[Fact]
	public void TrafficDrivesItsLanesAndACarThePlayerHitsIsKnockedAwayFadedAndPooled()
	{
		Start(0);
		Aside();
		// Away from the player on the left lanes, towards it on the right ones.
		Assert.All(Cars(), p => Assert.Contains(Math.Round(Mathf.Abs(p.transform.position.x)), new double[] { 3, 9 }));
		Assert.All(Cars().Where(p => Mathf.Abs(p.rigidbody.velocity.z) > 1f), p => Assert.True(p.rigidbody.velocity.z * p.transform.position.x < 0f));

		Traffic hit = Touch(Cars()[0]);
		NPCCollisionHandler handler = hit.GetComponent<NPCCollisionHandler>();
		Assert.True(handler.damagedPlayer && !hit.GetComponent<BoxCar>().enabled);
		StandIn.Run(0.5f);
		Assert.True(hit.transform.position.y > 1.5f);
		StandIn.Run(0.6f);
		Assert.True(hit.isPooled && !hit.gameObject.activeSelf);
	}

	[Fact]
	public void EvilTrucksStartAfterTheFirstWaitChaseAndScanAndFadeBackToThePoolAfterTheirHits()
	{
		Start(0, p => { p.minDurationToFirstEvilTruck = 3f; p.spawnEvilTruckInterval = 1f; p.maxSimultaneousEvilTrucks = 2; p.evilTrucksHp = 2; });
		Aside();
		EvilTruckPool pool = AttributeDatabase.instance.GetAttribute<EvilTruckPool>("EvilTruckPool");
		Assert.Equal(0, pool.inUse);
		StandIn.Run(3f);
		Assert.Equal(1, pool.inUse);
		StandIn.Run(5f);
		Assert.Equal(2, pool.inUse);

		// They come up beside the player and scan it, which drains the meter.
		EvilTruck[] trucks = (EvilTruck[])Object.FindObjectsOfType(typeof(EvilTruck));
		Assert.All(trucks, p => Assert.InRange(Vector3.Distance(p.transform.position, player.transform.position), 3f, 15f));
		Assert.NotEmpty(session.gameRoot.currentScanners);
		Assert.True(Showing<ViewHUDScanner>());
		float meter = game.sweetoMeter;
		StandIn.Run(1f);
		Assert.True(game.sweetoMeter < meter);

		EvilTruck truck = trucks[0];
		Touch(truck);
		Assert.Equal(1, truck.hp);
		// The next hit counts once its second of invulnerability is over.
		StandIn.Run(1f);
		truck.transform.position = Cars()[0].transform.position;
		StandIn.Run(0.05f);
		Assert.Equal(0, truck.hp);
		StandIn.Run(0.5f);
		Assert.InRange(truck.renderer.material.GetFloat("_Alpha"), 0.01f, 0.5f);
		// Back in the pool after its fade, it is the next truck the spawner hands out, whole, behind the player.
		for (float time = 0f; time < 1f && truck.hp == 0; time += StandIn.frameTime)
		{
			StandIn.Frame();
		}
		Assert.Equal(2, truck.hp);
		Assert.True(truck.transform.position.z < player.transform.position.z - 20f);
		// Its engine, taken from the pool again, is at full volume, not silenced by the fade before.
		AudioSource[] engines = ((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource))).Where(p => p.name.StartsWith("SoundTruckEngine") && p.gameObject.activeInHierarchy).ToArray();
		Assert.Equal(2, engines.Length);
		Assert.All(engines, p => Assert.True(p.volume > 0.5f));
	}

	[Fact]
	public void TheGoalIsReachedOnceTheCoinTotalIsOutAndWinsAfterOneAndThreeQuarterSeconds()
	{
		Start(1, p => p.coinsTotal = 4);
		for (float time = 0f; time < 20f && game.result == GameSession.GameResult.IN_PROGRESS; time += StandIn.frameTime)
		{
			StandIn.Frame();
		}
		Assert.Equal(GameSession.GameResult.WINNING, game.result);
		StandIn.Run(1.7f);
		Assert.Equal(GameSession.GameResult.WINNING, game.result);
		Assert.True(Reaches<StateResult>(0.1f));
		Assert.Equal(GameSession.GameResult.WON, game.result);
	}

	[Fact]
	public void AWinIsSavedShowsTheResultAndContinuesToTheMapOrRestarts()
	{
		Mission mission = Start(4);
		Aside();
		Win();
		Assert.True(session.playerInfo.OwnsAttribute(mission));
		Assert.Contains("\"Mission_04\"", PlayerPrefs.GetString(UDAppSession.SAVE_KEY));
		ViewResultWin view = View<ViewResultWin>();
		Assert.True(Showing<ViewResultWin>());
		Assert.Equal("Level 5", view.levelLable.text);
		Assert.Equal(new float[] { -100f, 100f, -100f }, new Component[] { view.starLevelCompleteYellow, view.starExtraMileYellow, view.starNoCargoDamageYellow }.Select(p => p.transform.localPosition.z));
		Assert.Equal("000028", string.Concat(new tk2dTextMesh[] { view.number1, view.number2, view.number3, view.number4, view.number5, view.number6 }.Select(p => p.text)));

		Play("click ButtonRetry");
		Assert.True(Reaches<StateGameRunning>(3f));
		Assert.Equal(GameSession.GameResult.IN_PROGRESS, game.result);
		Win();
		Play("click ButtonNextLevel");
		Assert.True(Reaches<StateMapBrowse>(6f));
		Assert.Null(session.gameRoot);
	}

	[Theory]
	[InlineData(9, TeaserSettings.Teaser.TEASER_VERSION, typeof(StateWinScreen))]
	[InlineData(19, TeaserSettings.Teaser.FULL_VERSION, typeof(StateFinalDialogue))]
	public void ContinueAfterTheTenthLevelOfTheTeaserOrTheLastLevelLeadsToTheEnd(int pLevel, TeaserSettings.Teaser pTeaser, Type pNext)
	{
		TeaserSettings.teaser = pTeaser;
		Start(pLevel);
		Win();
		Play("click ButtonNextLevel");
		for (float time = 0f; time < 6f && session.currentState.GetType() != pNext; time += StandIn.frameTime)
		{
			StandIn.Frame();
		}
		Assert.IsType(pNext, session.currentState);
	}

	[Fact]
	public void ALossShowsTheLoseViewWhoseRetryRestartsAndExitOrEscapeGoToTheMap()
	{
		Start(0);
		Aside();
		Lose();
		Assert.Equal(GameSession.GameResult.LOST, game.result);
		Assert.True(Showing<ViewResultLose>() && !Showing<ViewResultWin>());

		Play("click ButtonRetry");
		Assert.True(Reaches<StateGameTrucking>(3f));
		Assert.Equal(GameSession.SWEET_SPOT, game.sweetoMeter, 2);
		Aside();
		Lose();
		Play("click ButtonMap");
		Assert.True(Reaches<StateMapBrowse>(6f));

		Start(0);
		Aside();
		Lose();
		Play("key Escape");
		Assert.True(Reaches<StateMapBrowse>(6f));
	}

	[Fact]
	public void PauseEasesTimeToAStopAndResumesRestartsOrEndsTheGame()
	{
		Start(0);
		Play("click ButtonPause");
		Assert.IsType<StatePause>(session.currentState);
		Assert.True(Showing<ViewPause>());
		Play("wait 0.2");
		Assert.InRange(Time.timeScale, 0.1f, 0.9f);
		Play("wait 0.5");
		Assert.Equal(0f, Time.timeScale);
		float z = player.transform.position.z;
		Play("wait 1");
		Assert.Equal(z, player.transform.position.z);

		Play("click ButtonResume", "wait 1");
		Assert.IsType<StateGameTrucking>(session.currentState);
		Assert.True(player.transform.position.z > z + 40f);

		Play("key Escape");
		Assert.IsType<StatePause>(session.currentState);
		Play("key Escape");
		Assert.IsType<StateGameTrucking>(session.currentState);
		Play("background");
		Assert.IsType<StatePause>(session.currentState);
		Assert.True(Showing<ViewPause>());

		game.coinsTaken = 5;
		Play("click ButtonRestart");
		Assert.True(Reaches<StateGameTrucking>(3f));
		Assert.Equal(0, game.coinsTaken);
		Assert.Equal(1f, Time.timeScale);

		Play("click ButtonPause", "click ButtonEndGame");
		Assert.True(Reaches<StateMapBrowse>(6f));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheFinalDialogueEndsOnTheWinScreenWithTheStarsOfAllMissions()
	{
		GameHost.Setup();
		for (int i = 0; i < 20; i++)
		{
			Mission(i).levelIndex = i;
		}
		Mission(0).extraMileBest = true;
		Mission(12).noCargoDamageBest = true;
		UDRunner.autostartState = new StateFinalDialogueBegin(AttributeDatabase.instance.GetAttribute<Dialogue>("Dialogue_Last").GetDialoge(Globalizer.Language.ENGLISH));
		Assert.True(Reaches<StateFinalDialogue>(3f));
		Play("click ButtonSkip");
		Assert.True(Reaches<StateWinScreen>(3f));
		ViewWinScreenGUI view = View<ViewWinScreenGUI>();
		Assert.True(Showing<ViewWinScreen>() && Showing<ViewWinScreenGUI>());
		Assert.Equal("22/60", view.starsTaken.text + "/" + view.starsMax.text);
		Assert.True(view.textFull.gameObject.activeSelf && !view.textTeaser.gameObject.activeSelf);

		// The teaser counts its ten levels only.
		TeaserSettings.teaser = TeaserSettings.Teaser.TEASER_VERSION;
		session.GotoState(new StateWinScreen());
		Assert.Equal("11/30", view.starsTaken.text + "/" + view.starsMax.text);
		Assert.True(!view.textFull.gameObject.activeSelf && view.textTeaser.gameObject.activeSelf);

		Play("click ButtonNextLevel");
		Assert.True(Reaches<StateMapBrowse>(6f));
	}

	[Fact]
	public void OwnedMissionsBestFlagsAndTheLanguageSurviveARestart()
	{
		Start(0);
		Aside();
		session.playerInfo.language = Globalizer.Language.JAPANESE;
		Win();

		GameHost.Setup();
		StandIn.Run(1f);
		Assert.True(session.playerInfo.OwnsAttribute(Mission(0)));
		Assert.False(session.playerInfo.OwnsAttribute(Mission(1)));
		Assert.True(Mission(0).noCargoDamageBest && !Mission(0).extraMileBest);
		Assert.Equal(Globalizer.Language.JAPANESE, Globalizer.selectedLanguage);
	}
}
