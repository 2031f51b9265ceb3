/*
 * Moves a point along the chain of terrain chunks to keep pace with a followed rigidbody, and
 * keeps both chunk spawners supplied. Each LateUpdate measures how far the target is ahead of the
 * traveller's facing plane and advances that far along the current chunk's path, moving into the
 * next chunk when the path runs out. It then turns toward a look-ahead point, asks the graphic
 * spawner for chunks, and passes new ones to the difficulty spawner. Setup must run first, and
 * Stop halts updates. Each FixedUpdate reflects the target's velocity off side walls 13 units
 * either side.
 */
using System.Collections.Generic;
using UnityEngine;
using Hello;
using Hello.Path;

public class ChunkTraveller : MonoBehaviour {
    [SerializeField] private float speedSetting = 9f;
    private ChunkSpawnerGraphic graphicsTheme;
    private ChunkSpawnerDifficulty difficultySpawner;
    /// <summary>
    /// These are the terrain chunks still ahead. Index 0 is the chunk being walked, and chunks are
    /// added in spawn order.
    /// </summary>
    private readonly List<ChunkTerrain> chunksToWalk = new List<ChunkTerrain>();
    private float spawnNearDistance;
    private bool inited;
    internal float speed;
    private float currentChunkSplinePosition;
    private Rigidbody followTarget;
    [SerializeField] private float carForwardLookAhead = 10f;
    public Vector3 carForwardVector;

    [SerializeField] private float cameraLookAhead = 10f;
    private float startTime;
    private float viewDistance;
    private Mission mission;

    public void Setup(Mission pMission, ChunkSpawnerDifficulty pDifficultySpawner, ChunkSpawnerGraphic pGraphicsChunkSpawner, Rigidbody pFollowTarget, float pViewDistance = 200f) {
        viewDistance = pViewDistance;
        mission = pMission;
        followTarget = pFollowTarget;
        // Negative, so the spawn plane sits 10 units behind the traveller.
        spawnNearDistance = -10f;

        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        speed = speedSetting;
        currentChunkSplinePosition = 0f;

        graphicsTheme = pGraphicsChunkSpawner;
        graphicsTheme.Setup(pMission);

        difficultySpawner = pDifficultySpawner;
        if (difficultySpawner != null) {
            // Difficulty content starts 150 units forward from the origin.
            difficultySpawner.startPosition = Vector3.forward * 150f;
            difficultySpawner.Setup(pMission);
        }

        inited = true;

        startTime = Time.time;
    }

    public void Stop() {
        currentChunkSplinePosition = 0;
        chunksToWalk.Clear();
        inited = false;
        speed = 0;
    }

    private void MoveForward(float pMeters) {
    }

    public ChunkTerrain currentSplineChunk {
        get {
            // Throws when the list is empty, so callers must first check that chunks are present.
            return chunksToWalk[0];
        }
    }

    public void ChangeTarget(Rigidbody pTarget) {
        this.followTarget = pTarget;
    }

    private void LateUpdate() {
        if (!inited) {
            return;
        }

        Plane moveToPlane = new Plane(transform.forward, transform.position);
        float moveToPlaneDistance = moveToPlane.GetDistanceToPoint(followTarget.transform.position);

        // The distance is signed, so a target behind the plane moves the traveller back. A target
        // 2 units ahead adds 2.
        currentChunkSplinePosition += moveToPlaneDistance;

        if (chunksToWalk.Count > 0) {
            // At most one chunk is left per frame, and the overflow carries over: 103 on a path of
            // length 100 becomes 3 in the next chunk.
            if (currentChunkSplinePosition > currentSplineChunk.path.length) {
                Path p = chunksToWalk[0].path;
                chunksToWalk.RemoveAt(0);

                if (p == null) {
                    Debug.LogError("No more Paths! Something's wrong.");
                }

                currentChunkSplinePosition -= p.length;
            }

			Vector3 lookPos;

            // When the look-ahead point falls beyond the current chunk, it is read from the next
            // chunk at the overflow distance. This needs at least two chunks in the list.
            if (currentChunkSplinePosition + carForwardLookAhead < currentSplineChunk.path.length) {
                carForwardVector = currentSplineChunk.GetPathPositionWorld(currentChunkSplinePosition + carForwardLookAhead) - transform.position;
                lookPos = currentSplineChunk.GetPathPositionWorld(currentChunkSplinePosition + cameraLookAhead);
            } else {
                ChunkTerrain c = chunksToWalk[1];
                carForwardVector = c.GetPathPositionWorld((currentChunkSplinePosition + carForwardLookAhead) - currentSplineChunk.path.length) - transform.position;
                lookPos = c.GetPathPositionWorld((currentChunkSplinePosition + cameraLookAhead) - currentSplineChunk.path.length);
            }

			transform.position = currentSplineChunk.GetPathPositionWorld(currentChunkSplinePosition);
		    transform.LookAt(lookPos, Vector3.up);
        }

        // Chunks whose end is more than 10 units behind the traveller are trimmed against this
        // plane. The same plane also sets the far distance for spawning.
        Plane plane = new Plane(transform.forward, transform.position + (transform.forward * spawnNearDistance));
        graphicsTheme.CreateNewChunks(plane, viewDistance);

        // Difficulty chunks are spawned before the new terrain chunks are appended to
        // chunksToWalk.
        if (graphicsTheme.addedChunks.Count > 0) {
            if (difficultySpawner != null) {
                CreateDifficultyChunks(plane);
            }

            graphicsTheme.addedChunks.ForEach(p => { chunksToWalk.Add(p as ChunkTerrain); });
        }
    }

    public bool ChunkInChunksToWalk(ChunkTerrain chunk) {
        return chunksToWalk.Contains(chunk);
    }

    public ChunkTerrain GetNextChunk(ChunkTerrain current) {
        if (!ChunkInChunksToWalk(current)) {
            return null;
        }

        int index = chunksToWalk.IndexOf(current);
        // Returns null for the last chunk, as well as for a chunk not in the list.
        if (index >= chunksToWalk.Count - 1) {
            return null;
        }

        return chunksToWalk[index + 1];
    }

    public ChunkTerrain GetPreviousChunk(ChunkTerrain current) {
        if (!ChunkInChunksToWalk(current)) {
            return null;
        }

        int index = chunksToWalk.IndexOf(current);
        // Returns null for the first chunk.
        if (index == 0) {
            return null;
        }

        return chunksToWalk[index - 1];
    }

    private void CreateDifficultyChunks(Plane plane) {
        foreach (Chunk chunk in graphicsTheme.addedChunks) {
            ChunkTerrain terrainChunk = chunk.GetComponent<ChunkTerrain>();
            // The first chunk snapped with no predecessor gets no difficulty content.
            if (terrainChunk.previousChunk != null) {
                difficultySpawner.SpawnInChunk(terrainChunk);
            }
        }

        difficultySpawner.TrimUnusedChunks(plane);
    }

    public void FixedUpdate() {
        if (!inited) {
            return;
        }

        PushInCar();
    }

    public void PushInCar() {
        // This is horizontal and perpendicular to the car's forward direction. It is zero until
        // LateUpdate has set carForwardVector.
        Vector3 right = Vector3.Cross(Vector3.up, carForwardVector).normalized;

        // Walls stand 13 units to the left and right of the traveller.
        BounceOnPlane(-13f, right);
        BounceOnPlane(13f, right);
    }

    private void BounceOnPlane(float pDistanceFromCenter, Vector3 right) {
        Vector3 pos = followTarget.transform.position;
        // Each wall's normal points inward, toward the traveller: the left wall at -13·right uses
        // +right, and the right wall uses -right.
        Plane plane = new Plane(pDistanceFromCenter < 0 ? right : -right, transform.position + (right*pDistanceFromCenter));

        // The traveller lies 13 units in front of each wall, so the method returns only when right
        // is zero and the plane has no direction.
        if (!plane.GetSide(transform.position)) {
            return;
        }

        Vector3 velocity = followTarget.velocity;
        Vector3 normalizedVelocity = velocity.normalized;

        // The ray starts 10 units back along the velocity, so a target already slightly past the
        // wall still gives a hit. hit is measured from that origin.
        Ray ray = new Ray(pos - (normalizedVelocity * 10f), normalizedVelocity);

        float hit;

        // Only a target moving toward the edge bounces; one moving back toward the centre goes on.
        if (Vector3.Dot(velocity, plane.normal) < 0f && plane.Raycast(ray, out hit)) {
            Debug.DrawRay(ray.origin, ray.direction * hit, Color.yellow);

            float distanceTraveled = velocity.magnitude * Time.deltaTime;
            // hit - 10 is the target's distance to the wall along its motion. The target bounces
            // when that distance is less than this step's travel: at speed 20 and deltaTime 0.02
            // it moves 0.4, so it bounces within 0.4 units.
            if (hit - 10 < distanceTraveled) {
                Vector3 reflected = Vector3.Reflect(normalizedVelocity, plane.normal);
                Vector3 hitPath = ray.origin + (normalizedVelocity * hit);

                Debug.DrawRay(hitPath, reflected * 100, Color.cyan);

                // The target is placed one unit from the hit point along the reflected direction,
                // back on the inner side.
                followTarget.MovePosition(hitPath + reflected);
                // The speed is kept; only the direction is reflected.
                followTarget.velocity = reflected * velocity.magnitude;
            } else {
                // Out of range, only the debug rays are drawn.
                Vector3 reflected = Vector3.Reflect(normalizedVelocity, plane.normal);
                Vector3 hitPath = ray.origin + (normalizedVelocity * hit);

                Debug.DrawRay(hitPath, reflected * 100, Color.cyan);
            }
				
        }
    }

    private void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, 1);
    }
}
