/*
 * A mission attribute holding level settings, including the coin target, scene names, evil truck
 * limits, game mode, dialogue and goal. It also holds two star flags, whose best values are saved
 * to and loaded from JSON.
 */
using System;
using Hello.Validation;
using UnityEngine;

public class Mission : GameAttribute {
    public enum GameModes {
        truck,
        runner
    }

    public int coinsTotal = 50;

    /// <summary>
    /// Not serialized, so it is -1 on a loaded asset until set at runtime.
    /// </summary>
    [NonSerialized] public int levelIndex = -1;

    public string chunkThemeSceneName;
    public string chunkDifficultySceneName;

    public int maxSimultaneousEvilTrucks = 2;
    public int evilTrucksHp = 3;
    public float minDurationToFirstEvilTruck = 10;
    public float spawnEvilTruckInterval = 10f;

    public GameModes gameMode;

    public Dialogue dialogue;
    public GoalEntity goal;
    public GameObject character;

    public bool extraMile;
    public bool extraMileBest;

    public bool noCargoDamage;
    public bool noCargoDamageBest;

    public void SetStarBest() {
        // The best flags only turn on: once true they stay true, whatever the current run.
        extraMileBest |= extraMile;
        noCargoDamageBest |= noCargoDamage;
    }

    public void Load(RalneTor.JSONNode pNode) {
        // Only the best flags are loaded, and the current run's flags are left as they are.
        extraMileBest = pNode["extraMile"].asBool;
        noCargoDamageBest = pNode["noCargoDamage"].asBool;
    }

    public void Save(RalneTor.JSONNode pNode) {
        // Writes the same two keys that Load reads.
        pNode["extraMile"].asBool = extraMileBest;
        pNode["noCargoDamage"].asBool = noCargoDamageBest;
    }

    public override void OnValidateAttribute(ValidationResultHandler pResultHandler) {
        
    }
}
