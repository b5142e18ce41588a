/*
 * A fast, fragile enemy with no attack delay that destroys itself as soon as its weapon frame
 * event has created the weapon.
 */
using UnityEngine;

public class EnemyMonkakazi : Enemy
{
    protected override void InitStats()
    {
        maxHealth = 80f;
        moveSpeed = 12f;
        attackDelay = 0f;
        scoreValue = 15;
        startZOrder = -0.1f;
    }

    public override void FrameEventCreateWeapon()
    {
        base.FrameEventCreateWeapon();

        SelfDestruct();
    }
}
