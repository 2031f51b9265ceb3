using UnityEngine;
using System.Collections.Generic;
using Hello.Validation;
using TrafficUtils;

/* ChunkDifficulty
 * 
 * Description:
 * 		A track chunk that spawns traffic into its lanes and owns a set of obstacle spawners.
 * 
 * Parameters:
 *		trafficChunks: Lane layouts, one picked at random each time traffic is spawned.
 *		spawners: The obstacle spawners found under "Spawns/spawn_n".
 * 
 * Accessed Statically(internally):
 *		Nothing of interest.
 * 
 * Accessed dynamically(internally):
 *		Nothing of interest.
 * 
 * Accessed Statically(extenally):
 * 		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		Nothing of interest.
 *		
 * */
public class ChunkDifficulty : Chunk {
	
	
	[SerializeField] private TrafficChunk[] trafficChunks = new TrafficChunk[1];
	
	public const float LANE_1 = -9.0f;
	public const float LANE_2 = -3.0f;
	public const float LANE_3 = 3.0f;
	public const float LANE_4 = 9.0f;
	
	public float splinePosition;
	public List<ObstacleSpawner> spawners;
	
	private float length;
	
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
		// Fills an empty first slot with the full layout so traffic spawning always has a layout.
		if(trafficChunks[0] == null) {
			trafficChunks[0] = TrafficChunk.full;
		}
		
		// Anchors are looked up by child name before the base check, so the base validation sees
		// them.
		startAnchor = this.GetElement<Transform>("startAnchor");
		endAnchor = this.GetElement<Transform>("endAnchor");
		
		
		base.OnValidateComponent(pResultHandler);
		
		if(Application.isEditor && !Application.isPlaying) {
			spawners = new List<ObstacleSpawner>();
			
			// The count of all ObstacleSpawners sets how many names are expected; spawn_0 to
			// spawn_n-1 must exist under Spawns.
			int count = this.GetComponentsInChildren<ObstacleSpawner>().Length;
			for(int i = 0; i < count; i++) {
				var spawn = this.GetElement<ObstacleSpawner>("Spawns/spawn_{0}",i.ToString());
				
				if(spawn == null) {
					pResultHandler(new ValidationResult() { message = string.Format("Spawns/spawn_{0}",i.ToString()), source = this });
				}
				
				// A missing spawner is reported and still added as null, keeping indices aligned
				// with names.
				spawners.Add(spawn);
			}
		}
	}

	public override void Setup(Mission pMission) {
		
	}
	
	public void SpawnTraffic(TrafficPool pTrafficPool, ChunkTraveller pTraveller, ChunkTerrain pTerrainChunk, float pSplinePos) {
		if(trafficChunks.Length > 0) {
			// An int Random.Range excludes the max, so any layout index is possible.
			var trafficChunk = trafficChunks[Random.Range(0, trafficChunks.Length)];
			
			// Each of the four flags fetches one pooled vehicle at the matching lateral offset:
			// -9, -3, 3 or 9.
			if(trafficChunk.lanes[0] == true) {
				pTrafficPool.Fetch().Connect(pTraveller, pTerrainChunk, LANE_1, pSplinePos);
			}
			if(trafficChunk.lanes[1] == true) {
				pTrafficPool.Fetch().Connect(pTraveller, pTerrainChunk, LANE_2, pSplinePos);
			}
			if(trafficChunk.lanes[2] == true) {
				pTrafficPool.Fetch().Connect(pTraveller, pTerrainChunk, LANE_3, pSplinePos);
			}
			if(trafficChunk.lanes[3] == true) {
				pTrafficPool.Fetch().Connect(pTraveller, pTerrainChunk, LANE_4, pSplinePos);
			}
		}
	}
	
	public float Length(){
		// Zero doubles as not yet computed, so coincident anchors recompute on every call.
		if(length == 0) {
			length = Vector3.Distance(startAnchor.transform.position, this.endAnchor.transform.position);
		}
		return length;
	}
	
	public Vector2 AnchorSpace(ObstacleSpawner pObject)
	{
		// anchorSpaceRelationship
		Vector2 abstractStart = new Vector2(startAnchor.localPosition.z, startAnchor.localPosition.x); //from Anchor Space
		Vector2 abstractObjA = new Vector2(pObject.transform.localPosition.z,pObject.transform.localPosition.x);
		return abstractObjA - abstractStart;
	}
	
	public override void Hide() {
		spawners.ForEach((p) => p.Hide() );
	}
}
