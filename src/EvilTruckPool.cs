/*
 * Pools trucks, enabling them on fetch and disabling them on return; spawning sets hit points,
 * resets pose and follow target, and makes death return the truck.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class EvilTruckPool : PoolAttribute<EvilTruck>
{
    public override void OnReturnedToPool(EvilTruck pInstance)
    {
        pInstance.gameObject.SetActive(false);
    }

    public override void OnFetchedFromPool(EvilTruck pInstance)
    {
        pInstance.gameObject.SetActive(true);
    }

    public void SpawnEvilTruck(Vector3 pPosition, Vector3 pForward, Transform pFollowTarget, ChunkTraveller pTraveller, int pHP)
    {
        var truck = Fetch();
        truck.hp = pHP;
        truck.Reset(pPosition, Quaternion.LookRotation(pForward, Vector3.up), pFollowTarget, pTraveller);
        // Assigned rather than added on each spawn, so a reused truck drops its previous death
        // handler.
        truck.onDeath = () =>
                        {
                            ReturnToPool(truck);
                        };
    }
}
