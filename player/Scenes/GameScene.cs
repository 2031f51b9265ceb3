using UnityEngine;

/// <summary>
/// SceneGame: the GameRoot with the ChunkTraveller (the point the camera follows), the truck
/// Quester_1, the Runner (also a PlayerTrucker, as GameRoot.runner is) and the AudioListenerHolder.
/// </summary>
public static class GameScene
{
	public const string NAME = "SceneGame";

	public static void Make()
	{
		GameRoot root = Build.Add<GameRoot>("GameRoot", null);
		Build.Set(root, "pickupsToStartCombo", Assets.PICKUPS_TO_START_COMBO);
		Build.Set(root, "comboDurationTime", 3f);

		GameObject traveller = Build.Obj("ChunkTraveller", root.transform);
		Build.Add<ChunkTraveller>(traveller);
		Build.Add<PointOfInterest>(traveller).radius = 8f;

		Vehicles.Player("Quester_1", root.transform, new Vector3(-6f, 1f, 0f), new Vector3(2.5f, 3f, 7f));
		Vehicles.Player("Runner", root.transform, new Vector3(6f, 1f, 0f), new Vector3(2f, 2f, 4f));
		Build.Add<AudioListenerHolder>("AudioListenerHolder", root.transform);
	}
}
