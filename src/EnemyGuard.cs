/*
 * Sets the stats of a plain enemy that uses the base Enemy behaviour unchanged.
 */
using UnityEngine;

public class EnemyGuard : Enemy
{
    protected override void InitStats()
    {
        scoreValue = 10;				
		maxHealth = 95;
		attackDelay = 0.2f;
		moveSpeed = 6.4f;
        startZOrder = -0.1f;
    }
}
