/*
 * Groups entity IDs into vehicle, environment, obstacle and pickup sets of one ID each, and maps
 * each ID to a Resources path.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EntityIDSubsets {
    public static readonly EntityID[] vehicleIDs = {
        EntityID.Truck
    };

    public static readonly EntityID[] envirmoentIDs = {
        EntityID.Highway
    };

    public static readonly EntityID[] obstacleIDs = {
        EntityID.OnRoadVehicle01
    };

    public static readonly EntityID[] pickupIDs = {
        EntityID.CoinPickup
    };

    public static string[] GetResourcePaths(EntityID[] entityIDs) {
        List<string> result = new List<string>();

        foreach (EntityID id in entityIDs) {
            string path = GetResourcePath(id);

            // An ID with no path is skipped after GetResourcePath logs its error, so the result
            // can be shorter than the input.
            if (path != string.Empty) {
                result.Add(GetResourcePath(id));
            }
        }

        return result.ToArray();
    }

    public static string GetResourcePath(EntityID entityID) {
        switch (entityID) {
            case EntityID.Truck:
                return "Vehicles/Truck";

            case EntityID.Highway:
                return "Environments/Highway";

            case EntityID.OnRoadVehicle01:
                return "Traffic/OnRoadVehicle01";

            case EntityID.CoinPickup:
                return "Pickups/CoinPickup";

            // Any other ID logs an error and returns an empty string, which GetResourcePaths
            // filters out.
            default:
                Debug.LogError("Couldn't get resource path for " + entityID);
                return string.Empty;
        }
    }
}
