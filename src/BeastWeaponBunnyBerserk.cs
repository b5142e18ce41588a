/*
 * Berserk weapon whose hits do 1.5 times weaponDamage with knockback fixed at 0.6.
 */
using UnityEngine;

public class BeastWeaponBunnyBerserk : BeastWeapon
{
    protected override void InteractWithEnemy(Enemy enemy)
    {
        if (enemy == null)
        {
            return;
        }

        Beast beast = GameManager.instance.activeBeastClass;
        if (beast == null)
        {
            return;
        }

        // With no MakeContact call here, hits leave didWeaponHit false and never recycle the
        // weapon, so it stays until its timeline ends.
        enemy.TakeDamage(weaponDamage*1.5f, 0.6f, beast.critChance, true, false, true, true, false, beast.GetRandomHitClip(), beast.GetCritClip());
    }

    protected override void CompleteAttackIfNotCompleted()
    {
        if (!_attackComplete)
        {
            _attackComplete = true;
            GameManager.instance.activeBeastClass.CompleteAttack(didWeaponHit);
        }
    }
}
