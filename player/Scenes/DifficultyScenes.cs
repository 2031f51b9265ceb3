using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The difficulty scenes the missions name (DifficultyEasy, DifficultyMedium, DifficultyHard): a
/// ChunkSpawnerDifficulty with a deck of 50-unit ChunkDifficulty chunks. Each chunk has its anchors,
/// obstacle spawners Spawns/spawn_n in the lanes (coins, rocks, size candies; more and harder with
/// the level) and the traffic layouts it picks from.
/// </summary>
public static class DifficultyScenes
{
	const int CHUNKS = 12;
	const float CHUNK_LENGTH = 50f;
	static readonly float[] _lanes = { ChunkDifficulty.LANE_1, ChunkDifficulty.LANE_2, ChunkDifficulty.LANE_3, ChunkDifficulty.LANE_4 };
	// Where a hard chunk's last spawner may sit across the road: on the centre line, in the inner traffic lanes
	// and between the lanes.
	static readonly float[] _rows = { -6f, ChunkDifficulty.LANE_2, 0f, ChunkDifficulty.LANE_3, 6f };
	static readonly string[][] _slots = {
		new string[] { "Coin" },
		new string[] { "Coin", "Coin", "Obstacle" },
		new string[] { "Obstacle", "Coin", "CandyLarge", "CandySmall" },
		new string[] { "Obstacle" },
	};
	// Lanes taken by traffic, per level: one car, two cars, three cars.
	static readonly string[][] _traffic = {
		new string[] { "0001", "1000" },
		new string[] { "1001", "0100", "0010" },
		new string[] { "1011", "1101", "0110" },
	};

	/// <param name="pLevel">0 easy, 1 medium, 2 hard.</param>
	public static void Make(string pName, int pLevel)
	{
		ChunkSpawnerDifficulty spawner = Build.Add<ChunkSpawnerDifficulty>(pName, null);
		for (int i = 0; i < CHUNKS; i++)
		{
			ChunkDifficulty chunk = Build.Add<ChunkDifficulty>(string.Format("Chunk_{0:d2}", i), spawner.transform, Vector3.forward * CHUNK_LENGTH * i);
			Build.Obj("startAnchor", chunk.transform);
			Build.Obj("endAnchor", chunk.transform, Vector3.forward * CHUNK_LENGTH);

			// Serialized by the editor's validation, which only looks them up outside play mode.
			chunk.spawners = new List<ObstacleSpawner>();
			Transform spawns = Build.Obj("Spawns", chunk.transform).transform;
			int count = 2 + pLevel;
			for (int s = 0; s < count; s++)
			{
				// The slots that may hold coins start on the centre line and then keep to one side of it (by chunk),
				// so a steering player can reach every coin; the last slot of the hard chunks (a rock) may be anywhere.
				float row = s == 0 ? 0f : (s < 3 ? (i % 2 == 0 ? ChunkDifficulty.LANE_3 : ChunkDifficulty.LANE_2) : _rows[(i + 2 * s) % _rows.Length]);
				Vector3 position = new Vector3(row, 0f, CHUNK_LENGTH * (s + 0.5f) / count);
				ObstacleSpawner spawn = Build.Add<ObstacleSpawner>("spawn_" + s, spawns, position);
				Build.Set(spawn, "possibleObstacles", _slots[s]);
				chunk.spawners.Add(spawn);
			}

			string[] layouts = _traffic[pLevel];
			TrafficChunk[] traffic = new TrafficChunk[layouts.Length];
			for (int t = 0; t < layouts.Length; t++)
			{
				traffic[t] = TrafficChunk.empty;
				for (int lane = 0; lane < _lanes.Length; lane++)
				{
					traffic[t].lanes[lane] = layouts[t][lane] == '1';
				}
			}
			Build.Set(chunk, "trafficChunks", traffic);
		}
	}
}
