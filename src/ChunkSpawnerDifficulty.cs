/*
 * Lays difficulty chunks along the path of a terrain chunk, pulling them from the inherited deck
 * until the next one would run past the path's end. For each chunk that fits, it places its
 * obstacle spawners while the session's coin count is below the mission total. After that total is
 * reached it places the goal once, at the anchor of a remaining spawner. Traffic is spawned only
 * in truck mode. TrimUnusedChunks despawns chunks behind a plane, and Traverse reports the child
 * slots passed since its last call.
 */
using System;
using System.Collections.Generic;
using Hello;
using Hello.Path;
using UnityEngine;
using Hello.Validation;

public class ChunkSpawnerDifficulty : ChunkSpawner {
    public GameSession gameSession;
    public UDAppSession session;
    private TrafficPool trafficPool;
    public GoalEntity goal;
    [SerializeField] private float chanceOfEvilTruck = 0.5f;
    public float currentChunkPosition;
    public float currentSplinePosition;

    public ChunkDifficulty chunk;

    /// <summary>
    /// Reused by Traverse on every call.
    /// </summary>
    private readonly List<Transform> traveresedChunkTransforms = new List<Transform>();

    protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
        base.OnValidateComponent(pResultHandler);
        // The pool is found by attribute name during validation and torn down in OnDestroy.
        trafficPool = this.GetAttribute<TrafficPool>("TrafficPool");
    }

    /// <summary>
    /// The returned list is the same instance each time and is cleared at the start of the next
    /// call, so callers must not keep it.
    /// </summary>
    public List<Transform> Traverse(float pNewPosition) {
        traveresedChunkTransforms.Clear();

        foreach (Transform slot in chunk.transform) {
            // The range excludes the old position and includes the new one: from 10 to 20, slots
            // at z 15 and 20 are returned and a slot at 10 is not.
            if (slot.localPosition.z > currentChunkPosition && slot.localPosition.z <= pNewPosition) {
                traveresedChunkTransforms.Add(slot);
            }
        }

        currentChunkPosition = pNewPosition;

        return traveresedChunkTransforms;
    }

    private void SpawnObstacle(ObstacleSpawner o, float currentSplinePosition, Path pPath) {
    }

    /// <summary>
    /// position is the running distance along the terrain path. With a path of length 100 and
    /// chunks of length 40, chunks go at 0 and 40. The third would end at 120, which is past 100,
    /// so DespawnLastInHand is called and the loop ends.
    /// </summary>
    public void SpawnInChunk(ChunkTerrain terrainChunk) {
        var looping = true;
        var position = 0f;
        var chunkLength = terrainChunk.path.length;

        while (looping) {
            ChunkDifficulty next = deck.Pull() as ChunkDifficulty;

            if (next == null) {
                Debug.Log("Deck is empty, stop spawning");
                looping = false;
                break;
            }

            float length = next.Length();

            // The chunk is moved before the length check, so a chunk that overruns is also moved
            // before it is despawned.
            next.transform.position = terrainChunk.GetPathPositionWorld(position);

            if (position + length > chunkLength) {
                DespawnLastInHand();
                looping = false;
            } else {
                if (gameSession.mission.gameMode == Mission.GameModes.truck)
                    next.SpawnTraffic(trafficPool, session.gameRoot.traveller, terrainChunk, position + length);
                for (var i = 0; i < next.spawners.Count; ++i) {
                    ObstacleSpawner o = next.spawners[i];
                    // The coin count is checked for each spawner, so the switch to placing the
                    // goal can happen partway through a chunk.
                    if (gameSession.coinsSpawned < gameSession.mission.coinsTotal) {
                        o.Show(gameSession);
                        Vector2 pos = next.AnchorSpace(o);
                        o.transform.position = terrainChunk.GetPathPositionWorld(position + pos.x) + Vector3.right * pos.y;
                    } else {
                        // goalSpawned makes this happen only once per session, even when later
                        // spawners or chunks reach this branch.
                        if (gameSession.coinsSpawned >= gameSession.mission.coinsTotal && !gameSession.goalSpawned) {
                            Vector2 pos = next.AnchorSpace(o);
                            goal.transform.position = terrainChunk.GetPathPositionWorld(position + pos.x);
                            gameSession.goalSpawned = true;
                        }
                    }
                }

                // The anchors are set from path distances, so the chunk's start and end match the
                // terrain path and not its own local layout.
                next.startAnchor.position = terrainChunk.GetPathPositionWorld(position);
                next.endAnchor.position = terrainChunk.GetPathPositionWorld(position + length);

                if(!looping) {
                    break;
                }

                position += length;
            }
        }
    }

    public void TrimUnusedChunks(Plane plane) {
        // At least one chunk always stays in the hand. Chunks are removed from the front while
        // their end anchor is not on the plane's positive side.
        while (deck.hand.Count > 1 && !plane.GetSide(deck.firstInHand.endAnchor.position)) {
            DespawnFirstInHand();
        }
    }

    private static int CompareChunk(Chunk A, Chunk B) {
        return A.name.CompareTo(B.name);
    }

    private void OnDestroy() {
        if(trafficPool != null) {
            trafficPool.Teardown();
        }

        trafficPool = null;
    }

    [ContextMenu("Align Chunks")]
    void AlignChunks() {
        Chunk[] chunks = GetComponentsInChildren<Chunk>(true);

        // Chunks are sorted by name with string order, so Chunk_10 comes before Chunk_2 unless the
        // numbers are zero-padded.
        chunks = chunks.Sort(CompareChunk);

        chunks[0].transform.position = Vector3.zero;

        for (int i = 1; i < chunks.Length; i++) {
            // Each chunk's start anchor is placed on the previous chunk's end anchor. The local
            // offset is subtracted as a world offset, so this holds only for unrotated, unscaled
            // chunks.
            chunks[i].transform.position = chunks[i - 1].endAnchor.transform.position - chunks[i].startAnchor.localPosition;
        }
    }
}
