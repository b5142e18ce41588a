/*
 * A slow, tough melee enemy whose knockback is cut to a third, with a longer attack delay and a
 * longer reach.
 */
using UnityEngine;

public class EnemyHeavy : Enemy
{
    protected override void InitStats()
    {
        maxHealth = 400f;
        moveSpeed = 3.7f;
        attackDamage = 1;
        scoreValue = 15;
        attackDelay = 0.5f;
        attackRate = 1f;
        attackRange = 3.6f;
        startZOrder = -0.2f;

        knockbackMultiplier = 0.33f;
    }
}
