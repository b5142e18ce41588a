using UnityEngine;

/// <summary>
/// Carried by each status effect's icon prefab ("StatusEffects/Icons/StatusEffectIcon" + effect).
/// </summary>
public class StatusEffectIcon : MonoBehaviour
{
    public Sprite icon;
}
