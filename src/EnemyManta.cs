/*
 * A very slow, very tough enemy that barely reacts to knockback and has its knockback stun set to
 * zero. It carries a particle effect scaled to the map.
 */
using UnityEngine;

public class EnemyManta : Enemy
{
    public ParticleScaler particleScaler;
    protected override void InitStats()
    {
        maxHealth = 800f;
        moveSpeed = 2.85f;
        attackDamage = 1;
        scoreValue = 25;
        attackDelay = 0.5f;
        attackRate = 2f;
        attackRange = 3.4f;
        startZOrder = -0.2f;

        knockbackMultiplier = 0.1f;
        knockbackStun = 0f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        // Points the scaler at the map object and updates it once, so the particles follow the map
        // scale from spawn.
        particleScaler.SetObjectToTrackScale(MapManager.instance.gameObject);
        particleScaler.Update();
    }
}
