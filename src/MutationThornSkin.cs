/*
 * Defines a mutation whose thorns deal leveled damage, 100 at base and 30 more per level, and it
 * pools four thorn gizmos. Preview shows the effect by spawning thorns around the beast.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationThornSkin : Mutation
{
  private const float Base_Damage = 100f;
  private const float Level_Damage = 30f;

  protected override void InitMutationProperties()
  {
    mutId = MutId.ThornSkin;
    name = "Spiked Skin";
    shopTier = 0;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.Thorns, 4);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "On Health Loss: Thorns explode from the ground, dealing <c>" + GetDescValue(0, showLevelAdd) + " damage</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.Thorns);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Damage);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Damage);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    // Uses beastClass from the base type, while the other previews in these files go through
    // GameManager's active beast.
    beastClass.SpawnThornsAroundBeast();
  }
}
