/*
 * Defines a mutation that summons worms on a cooldown. Its values are the cooldown at index 0,
 * which starts at 15 seconds and drops by 0.5 per level, and the floored worm count at index 1.
 * Preview works out the count itself and creates that many wormhole gizmos on successive lane
 * spawners, starting from a random one, then places each 10 units from the beast. Confirm moves
 * them all to the lowest loader in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationWormhole : Mutation
{
  private const float Base_Cooldown = 15f;
  private const float Level_Cooldown = -.5f;
  private const float Base_Count = 1f;
  private const float Level_Count = 0.34f;
  private List<GameObject> _gizmos;
  protected override void InitMutationProperties()
  {
    mutId = MutId.Wormhole;
    name = "Worm Hole";
    shopTier = 2;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Wormhole, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    // The count (index 1) is printed before the cooldown (index 0).
    return "Summon <c>" + GetDescValue(1, showLevelAdd) + " worm(s)</c> to deal massive damage every <c>" + GetDescValue(0, showLevelAdd) + " seconds</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.WormholeCooldown);
    behaviorList.Add(BehaviorType.WormholeCount);
    return behaviorList;
  }
  protected override List<bool> GetIsFlooredValues()
  {
    var flooredList = new List<bool>();
    flooredList.Add(false);
    flooredList.Add(true);
    return flooredList;
  }
  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Cooldown);
    valueList.Add(Base_Count);
    return valueList;
  }
  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Cooldown);
    valueList.Add(Level_Count);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    base.DoCustomPreviewActions();
    // Base plus one 0.34 step per level past the first, floored: level 1 gives 1, level 4 gives
    // floor(2.02) = 2, level 11 gives floor(4.4) = 4. With 0.34 the sum lands just over each whole
    // number rather than just under it.
    int wormCount = Mathf.FloorToInt(Base_Count + (Level_Count * (currentLevel - 1)));
    //Do the laneSpawner shuffle
    MapManager.Spawner currentLaneSpawner = MapManager.instance.GetRandomLaneSpawner();
    _gizmos = new List<GameObject>();
    for (int i = 0; i < wormCount; i++)
    {
      GameObject wormholeInstance = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Wormhole);
      Vector3 spawnPoint = MapManager.instance.GetSpawnLocalPosition(currentLaneSpawner);
      MapManager.instance.ParentObjectToLoader(wormholeInstance, MapManager.MapLoader.LowPreview, spawnPoint, Quaternion.identity, true, false);
      // Repositions the worm after it has been parented at the spawn point, with distance 10 and a
      // zero offset.
      wormholeInstance.PlaceAtDistanceFromBeast(10f, Vector2.zero);
      _gizmos.Add(wormholeInstance);
      // Each worm after the first spawns at the lane after the previous worm's lane, so
      // consecutive worms spread across lanes.
      currentLaneSpawner = MapManager.instance.GetNextLaneSpawner(currentLaneSpawner);
    }
  }

  protected override void DoCustomConfirmActions()
  {
    base.DoCustomConfirmActions();
    for (int i = 0; i < _gizmos.Count; i++)
    {
      var item = _gizmos[i];
      MapManager.instance.ParentObjectToLoader(item, MapManager.MapLoader.Lowest, item.transform.localPosition, item.transform.localRotation, true, true);
    }
  }
}
