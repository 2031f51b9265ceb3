/*
 * Relays the player's physics contacts to subscribers, each only when a handler is set. Trigger
 * hits on an enabled RoadEntity go to onObstacleCollision. Collisions with an object carrying
 * NPCCollisionHandler go to onTruckCollision.
 */
using System;
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{
	public Action<PlayerCollisionHandler, RoadEntity> onObstacleCollision;
	public Action<PlayerCollisionHandler, NPCCollisionHandler, UnityEngine.Collision> onTruckCollision;

	void OnTriggerEnter(Collider pOther)
	{
		RoadEntity entiy = pOther.GetComponent<RoadEntity>();
		if(entiy != null && onObstacleCollision != null && entiy.enabled) {
			onObstacleCollision(this, entiy);
		}
	}

	void OnCollisionEnter(UnityEngine.Collision col)
	{
		NPCCollisionHandler truckHandler = col.gameObject.GetComponent<NPCCollisionHandler>();
		if (truckHandler != null && onTruckCollision != null) {
			onTruckCollision(this, truckHandler, col);
		}
	}
}
