using System.Collections.Generic;
using SelleNo.Actions;
using UnityEngine;

/// <summary>
/// The project's assets as the game reads them: the AttributeDatabase resource with every attribute
/// the code names (pools with their prefabs, the string table, dialogues, missions), the HelloPool
/// prefabs under their keys, and one sprite atlas. Art and sound are blank placeholders.
/// </summary>
public static class Assets
{
	/// <summary>
	/// GameRoot's pickupsToStartCombo: the chain sounds SoundPickupChainPool0..n-1 exist.
	/// </summary>
	public const int PICKUPS_TO_START_COMBO = 5;

	public static readonly string[] themes = { "IntroTheme", "CherryBlossomTheme", "HillsideTempleTheme", "TreesLakesTheme", "NeonLightsTheme" };
	public static readonly string[] difficulties = { "DifficultyEasy", "DifficultyMedium", "DifficultyHard" };
	/// <summary>
	/// The keys ObstacleSpawner asks HelloPool for, plus the size candies the difficulty chunks use.
	/// </summary>
	public static readonly string[] roadEntityKeys = { "Coin", "Box", "ObstacleCherry", "ObstacleCherry1", "ObstacleCity", "ObstacleCity1",
		"ObstacleHillside", "ObstacleHillside1", "ObstacleLakes", "ObstacleLakes1", "CandyLarge", "CandySmall" };

	static readonly string[] _effectPools = { "ExplosionPool", "CoinEffectPool", "BoxEffectPool", "CoinComboEffectPool", "BoxComboEffectPool",
		"CandyLargeEffectPool", "CandySmallEffectPool" };
	static readonly string[] _soundPools = { "StepEffectPool", "SoundCrashGenericPoolRunner", "SoundCrashGenericPoolTrucker", "SoundCrashTrafficPool",
		"SoundGameWinPool", "SoundGameLosePool", "SoundCandyLargePool", "SoundCandySmallPool", "SoundSizeNormalPool", "SoundBoostStartPool",
		"SoundBoostEndPool", "SoundButtonDownPool", "SoundButtonUpPool" };
	// Held by their users until given back, so they play on.
	static readonly string[] _loopingSoundPools = { "SoundTruckEnginePool", "SoundTruckScannerPool", "SoundBoostLoopPool" };

	public static AttributeDatabase database { get; private set; }
	public static tk2dSpriteCollectionData atlas { get; private set; }

	/// <summary>
	/// Makes every asset and registers the resources.
	/// </summary>
	public static void Register()
	{
		atlas = tk2dSpriteCollectionData.Create("GameAtlas", "level_button_locked", "level_button_grey", "level_button_red",
			"star_yellow", "icon_truck", "icon_runner", "face_momo", "face_momo_happy", "face_ume", "face_kaito",
			"speaking_up", "speaking_down");
		database = StandIn.BuildAsset(MakeDatabase);
		StandIn.RegisterResource("AttributeDatabase", database);
		foreach (string key in roadEntityKeys)
		{
			StandIn.RegisterResource(key, StandIn.BuildAsset(() => RoadEntityPrefab(key)));
		}
	}

	/// <summary>
	/// Validates the database and every attribute as the editor does, logging each problem as a
	/// warning. This also compiles the string table and the dialogues from their JSON.
	/// </summary>
	public static void Validate()
	{
		database.Validate(ValidatableMonoBehaviour.LogProblem);
		foreach (GameAttribute attribute in database.attributes)
		{
			attribute.Validate(ValidatableMonoBehaviour.LogProblem);
		}
	}

	static AttributeDatabase MakeDatabase()
	{
		List<GameAttribute> attributes = new List<GameAttribute>();
		foreach (string name in _effectPools)
		{
			attributes.Add(EffectPool(name, false, false));
		}
		foreach (string name in _soundPools)
		{
			attributes.Add(EffectPool(name, true, false));
		}
		foreach (string name in _loopingSoundPools)
		{
			attributes.Add(EffectPool(name, true, true));
		}
		for (int i = 0; i < PICKUPS_TO_START_COMBO; i++)
		{
			attributes.Add(EffectPool("SoundPickupChainPool" + i, true, false));
		}

		EvilTruckPool evilTrucks = Build.Asset<EvilTruckPool>("EvilTruckPool");
		evilTrucks.poolPrefabs = new GameObject[] { Vehicles.EvilTruck() };
		evilTrucks.startCount = 2;
		attributes.Add(evilTrucks);

		TrafficPool traffic = Build.Asset<TrafficPool>("TrafficPool");
		traffic.poolPrefabs = new GameObject[] { Vehicles.Traffic("Sedan", new Vector3(2.5f, 2f, 4.5f)), Vehicles.Traffic("Van", new Vector3(2.5f, 3f, 6f)) };
		traffic.startCount = 8;
		traffic.slowSpeed = 20f;
		traffic.fastSpeed = 35f;
		Build.Set(traffic, "possibleTintColors", new Color[] { Color.white, Color.yellow, Color.cyan, new Color(0.9f, 0.3f, 0.3f, 1f) });
		attributes.Add(traffic);

		attributes.Add(Build.Asset<GlobalizationStringDatabase>("GlobalizationStringDatabase"));

		Dictionary<string, Dialogue> dialogues = new Dictionary<string, Dialogue>();
		foreach (string name in new string[] { "Dialogue_Intro", "Dialogue_CherryBlossom", "Dialogue_HillsideTemple", "Dialogue_TreesLakes", "Dialogue_NeonLights", "Dialogue_Last" })
		{
			Dialogue dialogue = Build.Asset<Dialogue>(name);
			dialogue.atlas = atlas;
			dialogues[name] = dialogue;
			attributes.Add(dialogue);
		}

		GoalEntity goal = RoadEntityPrefab("Goal").GetComponent<GoalEntity>();
		GameObject truck = Vehicles.Character("TruckCharacter");
		GameObject runner = Vehicles.Character("RunnerCharacter");
		string[] dialogueOfTheme = { "Dialogue_Intro", "Dialogue_CherryBlossom", "Dialogue_HillsideTemple", "Dialogue_TreesLakes", "Dialogue_NeonLights" };
		for (int i = 0; i < 20; i++)
		{
			// Two intro levels, then four or five per theme; every third level is a runner level.
			int theme = i < 2 ? 0 : (i < 6 ? 1 : (i < 10 ? 2 : (i < 15 ? 3 : 4)));
			bool isRunner = i % 3 == 1;
			Mission mission = Build.Asset<Mission>(string.Format("Mission_{0:d2}", i));
			mission.chunkThemeSceneName = themes[theme];
			mission.chunkDifficultySceneName = difficulties[i < 3 ? 0 : (i < 10 ? 1 : 2)];
			mission.gameMode = isRunner ? Mission.GameModes.runner : Mission.GameModes.truck;
			mission.coinsTotal = 20 + 2 * i;
			mission.maxSimultaneousEvilTrucks = 1 + i / 7;
			mission.evilTrucksHp = 2 + i / 8;
			mission.minDurationToFirstEvilTruck = 20f - i * 0.5f;
			mission.spawnEvilTruckInterval = 15f - i * 0.4f;
			mission.dialogue = dialogues[dialogueOfTheme[theme]];
			mission.goal = goal;
			mission.character = isRunner ? runner : truck;
			attributes.Add(mission);
		}

		// The game behind the menu: a truck on the intro road, with no difficulty scene.
		Mission demo = Build.Asset<Mission>("DemoMission");
		demo.chunkThemeSceneName = themes[0];
		demo.gameMode = Mission.GameModes.truck;
		demo.goal = goal;
		demo.character = truck;
		attributes.Add(demo);

		AttributeDatabase result = Build.Asset<AttributeDatabase>("AttributeDatabase");
		result.attributes = attributes;
		return result;
	}

	/// <summary>
	/// A pool of sequences that play a placeholder sound (or particles) for a second.
	/// </summary>
	static CalmefenSequenceEffectPool EffectPool(string pName, bool pSound, bool pLoop)
	{
		GameObject prefab = new GameObject(pName);
		if (pSound)
		{
			AudioSource source = Build.Add<AudioSource>(prefab);
			source.clip = AudioClip.Create(pName, 1f);
			source.playOnAwake = false;
			source.loop = pLoop;
		}
		else
		{
			Build.Add<ParticleSystem>(prefab).loop = false;
		}
		Build.Sequence(prefab, 1f, Build.Add<PlayEffectAction>(prefab)).loop = pLoop;

		CalmefenSequenceEffectPool pool = Build.Asset<CalmefenSequenceEffectPool>(pName);
		pool.poolPrefabs = new GameObject[] { prefab };
		pool.startCount = 2;
		return pool;
	}

	/// <summary>
	/// A road entity prefab with a trigger box: coins and boxes are CoinEntities, "Candy*" are size
	/// candies, "Goal" is the goal line, and anything else is a rock.
	/// </summary>
	static GameObject RoadEntityPrefab(string pKey)
	{
		GameObject prefab = new GameObject(pKey);
		if (pKey == "Coin" || pKey == "Box")
		{
			Build.Add<CoinEntity>(prefab);
		}
		else if (pKey.StartsWith("Candy"))
		{
			SizeCandyEntity candy = Build.Add<SizeCandyEntity>(prefab);
			candy.sizeMod = pKey == "CandyLarge" ? 2f : 0.5f;
			candy.duration = 4f;
		}
		else if (pKey == "Goal")
		{
			Build.Add<GoalEntity>(prefab);
		}
		else
		{
			Build.Add<RockEntity>(prefab);
		}
		Build.Box(prefab, pKey == "Goal" ? new Vector3(30f, 10f, 2f) : new Vector3(2f, 2f, 2f), true);
		Build.Renderer(prefab, Build.Material(pKey));
		return prefab;
	}
}
