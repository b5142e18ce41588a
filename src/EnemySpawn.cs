/*
 * A tough enemy that, on death, releases a random number of mini spawns at its position and then
 * dies normally. Each child takes this enemy's spawner, gets this enemy's lane as its parent lane
 * and a fresh random lane on the same spawner, and is then sent flying backwards.
 */
using UnityEngine;

public class EnemySpawn : Enemy
{
    protected override void InitStats()
    {
        scoreValue = 10;
        
        maxHealth = 400f;
        attackDelay = 0.2f;
        moveSpeed = 4f;
       
        knockbackMultiplier = 0.7f;
        startZOrder = -0.1f;
    }

    protected override void Die(bool killedByBeast = true)
    {
        var totalToSpawn = EpicRandom.Range(0, 4);

        for (var i = 0; i < totalToSpawn; ++i)
        {
            GameObject enemyToSpawn = SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.MiniSpawn, true);
            EnemyMiniSpawn script = enemyToSpawn.GetComponent<EnemyMiniSpawn>();
            // These fields must be set before FlyBackwards, which reads both offsets.
            script.spawner = spawner;
            script.parentLaneOffset = laneOffset;
            script.laneOffset = MapManager.instance.GetRandomLaneOffset(spawner);

            script.FlyBackwards();
        }

        // Children are released whether or not the beast made the kill.
        base.Die(killedByBeast);
    }
}
