using System.Collections.Generic;

/// <summary>
/// An elite upgrade for an enemy: a health multiple, a score bonus and the status effect it shows
/// and acts through (Enemy.AddUpgrade). There is one per status effect pooled for upgrades
/// (StatusEffectManager.PoolUpgradeEffects, AreaManager.LoadStandardAssets).
/// </summary>
public class EnemyUpgrade
{
    #region Static Upgrades

    /// <summary>
    /// No upgrade: Enemy.AddUpgrade ignores it.
    /// </summary>
    public static readonly EnemyUpgrade None = new EnemyUpgrade(1f, 0f, Enemy.StatusEffect.None);

    /// <summary>
    /// The upgrades an enemy can roll. Score bonuses add up: two of 0.5 double the score.
    /// </summary>
    public static readonly List<EnemyUpgrade> allUpgrades = new List<EnemyUpgrade>
    {
        new EnemyUpgrade(1f, 0.5f, Enemy.StatusEffect.Bomb),
        new EnemyUpgrade(1f, 0.5f, Enemy.StatusEffect.Fast),
        new EnemyUpgrade(2f, 1f, Enemy.StatusEffect.ExtraHp),
        new EnemyUpgrade(1.5f, 0.5f, Enemy.StatusEffect.HealthBot),
        new EnemyUpgrade(1.5f, 0.5f, Enemy.StatusEffect.Heavy),
        new EnemyUpgrade(1f, 0.25f, Enemy.StatusEffect.Lightweight),
        new EnemyUpgrade(1f, 2f, Enemy.StatusEffect.Treasure),
        new EnemyUpgrade(1f, 0.5f, Enemy.StatusEffect.Rocket)
    };

    #endregion

    #region Fields

    public readonly float healthMultiple;
    public readonly float scoreIncrease;
    public readonly Enemy.StatusEffect statusEffect;

    #endregion

    private EnemyUpgrade(float healthMultiple, float scoreIncrease, Enemy.StatusEffect statusEffect)
    {
        this.healthMultiple = healthMultiple;
        this.scoreIncrease = scoreIncrease;
        this.statusEffect = statusEffect;
    }
}
