using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data for one enemy wave area. Call VerifyData once the fields are filled in, because the
/// constructor only supplies defaults.
/// </summary>
public class Area
{
    /// <summary>
    /// The ID of this area. This must be set using a value of the AreaId enum.
    /// </summary>
    public AreaId areaId;

    /// <summary>
    /// A string that is displayed during the wave. By default, this will just use the mapId, but it can be changed to anything so long as the area is unique among all other areas.
    /// </summary>
    public string name;

    /// <summary>
    /// All enemy types that will have a chance to be spawned during this area. Set this using a value of the EnemyType enum.
    /// </summary>
    public List<EnemyManager.EnemyType> enemyTypes;

    /// <summary>
    /// The odds of each enemy type in the enemyTypes list to spawn, relative to eachother. For example, if two enemies in the enemyTypes list both had values of 2 in their respective spawnWeights, they would have a 50% value of spawning together. 
    /// </summary>
    public List<int> spawnWeights;

    /// <summary>
    /// The minimum amount of enemies to spawn consecutively during this area.
    /// </summary>
    public int minBurstSize;

    /// <summary>
    /// The maximum amount of enemies to spawn consecutively during this area.
    /// </summary>
    public int maxBurstSize;

    /// <summary>
    /// The minimum amount of time between each burst of enemies during this area.
    /// </summary>
    public float minBurstDelay;

    /// <summary>
    /// The maximum amount of time between each burst of enemies during this area.
    /// </summary>
    public float maxBurstDelay;

    /// <summary>
    /// The ID of the map that this area takes place on. This must be set using a value of the MapId enum.
    /// </summary>
    public MapManager.MapId mapId;

    /// <summary>
    /// A list of possible areas to jump to after this area has completed. This is used when the player gets enough points in one wave to jump to a harder one. This must have at least 1 value in it using a value from the AreaId enum.
    /// </summary>
    public List<AreaId> nextPossibleAreaIds;

    /// <summary>
    /// Used to prevent a difficulty area (Hard, Insane, etc.) from showing up in the hub scene during normal play. Set to false to include in the hub, or true to exclude.
    /// </summary>
    public bool excludeFromHub;

    public Area()
    {
        // If the name is not set, it will display this value in-game. If you see this name, something is not set up correctly.
        name = "Name missing!";

        // Default to having a guard show up. This must be set to include enemies in the area.
        enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard };

        // Default to 1. This value is relative to other values in this list and only matters when you have more than one enemy type for an area.
        spawnWeights = new List<int>() { 1 };

        // Defaults to a minimum of five enemies per burst.
        minBurstSize = 5;

        // Defaults to a max of ten enemies per burst.
        maxBurstSize = 10;

        // Defaults to 0.5f, or half of a second between each burst.
        minBurstDelay = 0.5f;

        // Defaults to 2f, or two seconds between each burst.
        maxBurstDelay = 2f;

        // The AreaId is important. Input all AreaIds that this area can advance to.
        nextPossibleAreaIds = new List<AreaId>() { AreaId.None };

        // Defaults to excluded from the hub. Set it to false for areas the hub should list.
        excludeFromHub = true;
    }

    /// <summary>
    /// Returns a random value from the range specified by the minBurstSize and maxBurstSize in this wave.
    /// </summary>
    /// <returns>An integer based on minBurstSize and maxBurstSize</returns>
    public int GetNextBurstSize()
    {
        return EpicRandom.Range(minBurstSize, maxBurstSize);
    }

    /// <summary>
    /// Returns a random value from the range specified by the minBurstDelay and maxBurstDelay in this wave.
    /// </summary>
    /// <returns>A float based on minBurstDelay and maxBurstDelay</returns>
    public float GetNextBurstDelay()
    {
        return EpicRandom.Range(minBurstDelay, maxBurstDelay);
    }

    /// <summary>
    /// Only logs errors. Nothing is corrected or thrown, so a bad area still runs with its bad
    /// values.
    /// </summary>
    public void VerifyData()
    {
        if (areaId == AreaId.None)
        {
            Debug.LogError("WaveId has not been set for wave " + name);
        }
        if (enemyTypes.Count < 1)
        {
            Debug.LogError("Wave enemies not defined for " + areaId.ToString());
        }
        // Weights are paired with enemy types by index, so both lists must have the same length.
        if (enemyTypes.Count != spawnWeights.Count)
        {
            Debug.LogError("Wave enemy list length mismatch for " + areaId.ToString());
        }
        // Equal minimum and maximum values are allowed and give a fixed burst size. Only a
        // reversed pair is reported.
        if (minBurstSize > maxBurstSize)
        {
            Debug.LogError("Invalid burstSize values for " + areaId.ToString());
        }
        if (minBurstDelay > maxBurstDelay)
        {
            Debug.LogError("Invalid burstDelay values for " + areaId.ToString());
        }
    }
    
    /// <summary>
    /// None is 0, which is the default for an unset areaId, and VerifyData reports it. Members are
    /// numbered by position, so inserting one shifts the value of every member after it.
    /// </summary>
    public enum AreaId
    {
        None,
        Tutorial,
        BeastBinEasy,
        Dorms1Easy,
        Dorms2Easy,
        Foundry1Hard,
        Foundry2Hard,
        Reactor1Easy,
        Reactor2Easy,
        Hive1Hard,
        Hive2Hard,
        Crates1Hard,
        Crates2Hard,
        Garden1Easy,
        Garden2Easy,
        Command1Hard,
        Command2Hard,
        Roof1Easy,
        Roof2All,
        Roof1Hard,
        BeastBinHard,
        BeastBinInsane,
        Dorms1Hard,
        Dorms2Hard,
        Garden1Hard,
        Garden2Hard,
        Reactor1Hard,
        Reactor2Hard
    }
}
