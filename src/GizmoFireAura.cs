using UnityEngine;

/// <summary>
/// The Salamancer's power: an aura around the beast that sets every enemy it touches burning.
/// </summary>
public class GizmoFireAura : Gizmo
{
    private float _damage;
    private float _burnDuration;

    /// <summary>
    /// Each enemy that enters takes damage in all as burning, spread over burnDuration seconds.
    /// </summary>
    public void Init(float damage, float burnDuration)
    {
        _damage = damage;
        _burnDuration = burnDuration;
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);

        enemy.ApplyBurning(_damage, _burnDuration);
    }
}
