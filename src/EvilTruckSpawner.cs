/*
 * Decides when a new evil truck may appear and spawns it from a named pool. Spawns are allowed
 * once the scheduled time is reached and fewer than the maximum are in use.
 */
using UnityEngine;

public class EvilTruckSpawner 
{
	private const string POOL_NAME = "EvilTruckPool";
	
	EvilTruckPool pool;
	int maxInstances;
	float spawnInterval;
	float nextSpawnTime;
	
	public EvilTruckSpawner (float pInitialWait, float pSpawnInterval, int pMaxInstances)
	{
		pool = AttributeDatabase.instance.GetAttribute<EvilTruckPool>(POOL_NAME);
		maxInstances = pMaxInstances;
		spawnInterval = pSpawnInterval;
		// For example, with an initial wait of 5 and an interval of 10 the first spawn is due at 5
		// s and the next at 15 s.
		nextSpawnTime = Time.time + pInitialWait;
	}
	
	public bool ShouldSpawn()
	{
		return Time.time >= nextSpawnTime && pool.inUse < maxInstances;
	}
	
	public void Spawn(Vector3 pPosition, Transform pFollowTarget, ChunkTraveller pTraveller, int pHp)
	{
		pool.SpawnEvilTruck(pPosition, Vector3.forward, pFollowTarget, pTraveller, pHp);
		
		// Advancing from the scheduled time rather than from now keeps the schedule fixed, so
		// spawns held back by the instance cap can then come due on successive checks.
		nextSpawnTime += spawnInterval;
	}
	
	public void Teardown()
	{
		pool.Teardown();
	}
}
