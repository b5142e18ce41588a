/*
 * Defines three fly mutations that follow one pattern. Each sets its name and shop tier and a max
 * level of 11, pools one gizmo of its own type, and lists behaviors whose base and per-level
 * values line up with them by index. On preview, each takes a gizmo from its pool and parents it
 * to the high preview loader at the top spawn point; on confirm, that same gizmo moves to the high
 * loader and keeps the local position and rotation it had. Confirm reads the gizmo that preview
 * stored, so preview must run first on the same instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationOrbiterPoison : Mutation
{
  private const float Base_Poison_Damage = 100f;
  private const float Level_Poison_Damage = 25f;
  /// <summary>
  /// Stays null until DoCustomPreviewActions creates the fly; DoCustomConfirmActions then reuses
  /// it.
  /// </summary>
  private GameObject                         _gizmo;
  protected override void InitMutationProperties()
  {
    mutId = MutId.OrbiterPoison;
    name = "Blightfly";
    shopTier = 1;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    // Preview creates only one fly, so a pool of one is enough.
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterPoison, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    // Index 0 of the value lists, the poison damage, fills the number in the text.
    return "A venomous fly that deals <c>" + GetDescValue(0, showLevelAdd) + " poison damage</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.OrbiterPoisonDamage);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Poison_Damage);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Poison_Damage);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    base.DoCustomPreviewActions();
    // Kept in the field so confirm moves this same object instead of creating a second fly.
    _gizmo         = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterPoison);
    var spawnPoint = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
    MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.HighPreview, spawnPoint, Quaternion.identity, true, false);
  }

  protected override void DoCustomConfirmActions()
  {
    base.DoCustomConfirmActions();
    // Passing the gizmo's own local position and rotation lets the fly stay where it was previewed
    // when it changes loader.
    MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.High, _gizmo.transform.localPosition, _gizmo.transform.localRotation, true, true);
  }
}

public class MutationOrbiterSlow : Mutation
{
  /// <summary>
  /// Stored as a fraction, where 0.15 means 15%; the description overrides below turn it into a
  /// percent for display.
  /// </summary>
  private const float Base_Slow_Percent = 0.15f;
  private const float Level_Slow_Percent = 0.05f;
  private const float Base_Damage = 30f;
  /// <summary>
  /// Damage has no level step, so levels raise only the slow.
  /// </summary>
  private const float Level_Damage = 0f;
  private GameObject                         _gizmo;
  protected override void InitMutationProperties()
  {
    mutId = MutId.OrbiterSlow;
    name = "Frostfly";
    shopTier = 0;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterSlow, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    return "An icy fly that slows enemies by <c>" + GetDescValue(0, showLevelAdd) + "%</c>.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    // This order fixes the indexes: 0 is the slow percent and 1 is the slow damage, in both value
    // lists.
    behaviorList.Add(BehaviorType.OrbiterSlowPercent);
    behaviorList.Add(BehaviorType.OrbiterSlowDamage);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Slow_Percent);
    valueList.Add(Base_Damage);
    return valueList;
  }

  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Slow_Percent);
    valueList.Add(Level_Damage);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    base.DoCustomPreviewActions();
    _gizmo         = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterSlow);
    var spawnPoint = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
    MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.HighPreview, spawnPoint, Quaternion.identity, true, false);
  }

  protected override void DoCustomConfirmActions()
  {
    base.DoCustomConfirmActions();
    MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.High, _gizmo.transform.localPosition, _gizmo.transform.localRotation, true, true);
  }

  /// <summary>
  /// Display copy of the base values: the slow fraction is multiplied by 100, so the text reads
  /// about 15 instead of 0.15.
  /// </summary>
  protected override List<float> GetBaseValuesDescription()
  {
    var values = new List<float>();
    values.Add(Base_Slow_Percent * 100f + .0000001f);
    values.Add(Base_Damage);
    return values;
  }

  /// <summary>
  /// The per-level display step is scaled the same way, so 0.05 becomes 5.
  /// </summary>
  protected override List<float> GetLevelValuesDescription()
  {
    var values = new List<float>();
    values.Add(Level_Slow_Percent * 100f);
    values.Add(Level_Damage);
    return values;
  }
}

public class MutationOrbiterSpeed : Mutation
{
  private const float Base_Orbiter_Damage = 100f;
  private const float Level_Orbiter_Damage = 15f;
  private GameObject                         _gizmo;

  protected override void InitMutationProperties()
  {
    mutId = MutId.OrbiterSpeed;
    name = "Speedfly";
    shopTier = 2;
    maxLevel = 11;
  }

  public override void PoolMutationAssets()
  {
    GizmoManager.instance.CreateGizmoPool(GizmoManager.GizmoType.OrbiterSpeed, 1);
  }

  protected override string GetRawDescription(bool showLevelAdd)
  {
    // Only the damage is a leveled value; the combo speed gain in the text has no entry in these
    // lists.
    return "A caffeinated fly that deals <c>" + GetDescValue(0, showLevelAdd) + " damage</c>. Gains speed with your Combo.";
  }

  protected override List<BehaviorType> GetBehaviors()
  {
    var behaviorList = new List<BehaviorType>();
    behaviorList.Add(BehaviorType.OrbiterSpeedDamage);
    return behaviorList;
  }

  protected override List<float> GetBaseValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Base_Orbiter_Damage);
    return valueList;
  }
  protected override List<float> GetLevelValuesStatic()
  {
    var valueList = new List<float>();
    valueList.Add(Level_Orbiter_Damage);
    return valueList;
  }

  protected override void DoCustomPreviewActions()
  {
    base.DoCustomPreviewActions();
    _gizmo         = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterSpeed);
    var spawnPoint = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
    MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.HighPreview, spawnPoint, Quaternion.identity, true, false);
  }

  protected override void DoCustomConfirmActions()
  {
    base.DoCustomConfirmActions();
    MapManager.instance.ParentObjectToLoader(_gizmo, MapManager.MapLoader.High, _gizmo.transform.localPosition, _gizmo.transform.localRotation, true, true);
  }
}
