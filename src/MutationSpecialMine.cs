/*
 * Defines a power mutation that places mines, with two leveled values: the mine count at index 0
 * and the damage per mine at index 1. On preview it asks the active beast for the current number
 * of random mines on the low preview loader and keeps the objects it gets back. On confirm it
 * moves each of them to the lowest loader at its previewed position and rotation. Confirm loops
 * over the list that preview filled, so preview must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationSpecialMine : Mutation
{
  private const float Base_Mine_Count = 1f;
  private const float Level_Mine_Count = 0.34f;// 1 mine + 0.34L mines
  private const float Base_Damage = 150f;
  private const float Level_Damage = 25f;
  private List<GameObject> _gizmos;
  protected override void InitMutationProperties()
  {
    mutId = MutId.SpecialMines;
    name = "Minefield";
    shopTier = 0;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Mine, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "Use Power: Create <c>" + GetDescValue(0, showLevelAdd) + " mine(s)</c>. Each deals <c>" +
    GetDescValue(1, showLevelAdd) + " damage</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.SpecialMinesCount);
    behaviorList.Add(BehaviorType.SpecialMinesDamage);
    return behaviorList;
  }

  /// <summary>
  /// The count is floored and the damage is not, so the 0.34 per-level count steps add a mine only
  /// once they pass the next whole number.
  /// </summary>
  protected override List<bool> GetIsFlooredValues()
  {
    var flooredList = new List<bool>();
    flooredList.Add(true);
    flooredList.Add(false);
    return flooredList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Mine_Count);
    valueList.Add(Base_Damage);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Mine_Count);
    valueList.Add(Level_Damage);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    Beast beastInstance   = GameManager.instance.activeBeastClass;
    // The cast to int truncates the float count before it is used as the number of mines to spawn.
    int behaviorValue = (int) GetBehaviorValue(BehaviorType.SpecialMinesCount);
    _gizmos = beastInstance.SpawnRandomMines(behaviorValue, MapManager.MapLoader.LowPreview);
  }

  protected override void DoCustomConfirmActions()
  {
    for (int i = 0; i < _gizmos.Count; i++)
    {
      var item = _gizmos[i];
      MapManager.instance.ParentObjectToLoader(item, MapManager.MapLoader.Lowest, item.transform.localPosition, item.transform.localRotation, true, true);
    }
  }
}
