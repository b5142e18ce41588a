/*
 * Defines two plain data holders that carry an enemy's death or damage details as one object, each
 * filled once by its constructor.
 */
using UnityEngine;

public class DelegateParams
{
    public class EnemyDeath
    {
        public int score;
        public Enemy enemy;
        public bool killedByBeast;

        public EnemyDeath(int score, Enemy enemy, bool killedByBeast)
        {
            this.score = score;
            this.enemy = enemy;
            this.killedByBeast = killedByBeast;
        }
    }

    public class EnemyDamage
    {
        public int damage;
        public Enemy enemy;
        /// <summary>
        /// Fields stay public and writable after construction.
        /// </summary>
        public bool showDamagePopup;

        public EnemyDamage(int damage, Enemy enemy, bool showDamagePopup)
        {
            this.damage = damage;
            this.enemy = enemy;
            this.showDamagePopup = showDamagePopup;
        }
    }
}
