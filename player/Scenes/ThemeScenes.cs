using UnityEngine;

/// <summary>
/// The theme scenes (IntroTheme, CherryBlossomTheme, ...): a ChunkSpawnerGraphic named like the
/// scene, with the ChunkCamera that follows the game and a deck of straight road chunks. Each
/// chunk's path runs along Path/Node_00..Node_02, and its road is drawn with the truck or the
/// runner material by mode.
/// </summary>
public static class ThemeScenes
{
	const int CHUNKS = 8;
	const float CHUNK_LENGTH = 100f;
	const int PATH_NODES = 3;

	public static void Make(string pTheme)
	{
		ChunkSpawnerGraphic spawner = Build.Add<ChunkSpawnerGraphic>(pTheme, null);
		Build.Add<Observer>("ChunkCamera", spawner.transform, new Vector3(0f, 20f, -30f));

		Material truckRoad = Build.Material(pTheme + "Road");
		Material runnerPath = Build.Material(pTheme + "Path");
		for (int i = 0; i < CHUNKS; i++)
		{
			ChunkTerrain chunk = Build.Add<ChunkTerrain>(string.Format("Chunk_{0:d2}", i), spawner.transform, Vector3.forward * CHUNK_LENGTH * i);
			Transform path = Build.Obj("Path", chunk.transform).transform;
			for (int node = 0; node < PATH_NODES; node++)
			{
				Build.Obj(string.Format("Node_{0:d2}", node), path, Vector3.forward * CHUNK_LENGTH * node / (PATH_NODES - 1));
			}

			MeshRenderer road = Build.Renderer(Build.Obj("Road", chunk.transform), truckRoad);
			ChunkTerrain.RoadType roadType = new ChunkTerrain.RoadType();
			Build.Set(roadType, "truckMaterial", truckRoad);
			Build.Set(roadType, "runnerMaterial", runnerPath);
			Build.Set(roadType, "meshes", new MeshRenderer[] { road });
			Build.Set(chunk, "roadTypes", new ChunkTerrain.RoadType[] { roadType });
		}
	}
}
