/*
 * Keeps graphic chunks spawned from a plane out to a far distance. Each newly pulled chunk is
 * snapped onto the last chunk in the hand. CreateNewChunks clears addedChunks and removedChunks
 * when it starts, then records what it spawned and despawned, so callers read those lists after
 * each call.
 */
using System.Collections.Generic;
using Hello;
using Hello.Validation;
using UnityEngine;

public class ChunkSpawnerGraphic : ChunkSpawner {
    public Observer followCam;

	internal List<Chunk> addedChunks = new List<Chunk>();
	internal List<Chunk> removedChunks = new List<Chunk>();

    protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
        base.OnValidateComponent(pResultHandler);
		followCam = this.GetElement<Observer>("*/ChunkCamera");
	}

    public void CreateNewChunks(Plane plane, float pFarDistance) {
        removedChunks.Clear();
        addedChunks.Clear();

        // The 1000 bound caps one call. The loop normally stops at the break once the last end
        // anchor is at or beyond the far distance.
        for (var i = 0; i < 1000; ++i) {
            if (deck.lastInHand == null || ShouldSpawnNew(deck.lastInHand.endAnchor.position, plane, pFarDistance)) {
                addedChunks.Add(SpawnChunk());
                // At most one chunk is despawned per spawn, and one chunk always stays in the
                // hand.
                if (deck.hand.Count > 1 && !plane.GetSide(deck.firstInHand.endAnchor.position)) {
                    removedChunks.Add(DespawnFirstInHand());
                }
            }

            // If the deck ran dry on the first spawn, lastInHand is still null and nothing more can come.
            if (deck.lastInHand == null || !ShouldSpawnNew(deck.lastInHand.endAnchor.position, plane, pFarDistance)) {
                break;
            }
        }
    }

    public bool ShouldSpawnNew(Vector3 pEndAnchorPosition, Plane pPlane, float pFarDistance) {
        // The distance is signed. With the plane at z 0 facing +z and a far distance of 200, an
        // end anchor at z 150 gives 150 < 200, so a chunk is spawned. A point behind the plane is
        // negative and also spawns one.
        return pPlane.GetDistanceToPoint(pEndAnchorPosition) < pFarDistance;
    }

    public virtual Chunk SpawnChunk() {
        Chunk last = deck.lastInHand;

        Chunk next = deck.Pull();

        if (next == null) {
            Debug.LogError("No chunks in deck");
            return null;
        }

        // startPosition is passed for use when there is no previous chunk.
        next.SnapChunk(last, startPosition);

        return next;
    }
}
