/*
 * Maps the current difficulty to a set of tuning values, one getter per value. Every getter reads
 * GameManager.instance.currentDifficulty at call time, so a difficulty change shows up on the next
 * call and nothing is cached; GameManager.instance must exist before any of them runs. Each getter
 * returns its Normal constant for Normal, its Hard or Insane constant for those levels, and falls
 * back to the Normal constant for None or any other value.
 */
using UnityEngine;

public static class DifficultyHelper 
{
    #region Constants
    /// <summary>
    /// Constants suffixed Easy are what Normal returns. For most groups Normal is 1 and harder
    /// levels move away from it: wave length rises to 1.2 on Hard and 1.5 on Insane, 20% and 50%
    /// above Normal.
    /// </summary>
    private const float Wave_Length_Easy = 1f;
    private const float Wave_Length_Hard = 1.2f;
    private const float Wave_Length_Insane = 1.5f; 

    private const float Burst_Size_Easy = 1f; 
    private const float Burst_Size_Hard = 1.1f; 
    private const float Burst_Size_Insane = 1.2f; 

    /// <summary>
    /// Burst delay differs only on Insane; Hard returns the same 1 as Normal.
    /// </summary>
    private const float Burst_Delay_Easy = 1f; 
    private const float Burst_Delay_Hard = 1f; 
    private const float Burst_Delay_Insane = 0.85f; 

    private const float Score_Easy = 1f; 
    private const float Score_Hard = 1.5f; 
    private const float Score_Insane = 2f;

    /// <summary>
    /// Normal returns 0 here, so any product with it is zero; Insane is three times Hard.
    /// </summary>
    private const float Upgrade_Chance_Easy = 0; 
    private const float Upgrade_Chance_Hard = 1f; 
    private const float Upgrade_Chance_Insane = 3;

    /// <summary>
    /// Attack delay and knockback stun shrink on harder levels: Insane returns 0.9, 10% below
    /// Normal.
    /// </summary>
    private const float Attack_Delay_Easy = 1; 
    private const float Attack_Delay_Hard = 0.95f; 
    private const float Attack_Delay_Insane = 0.9f;

    private const float Knockback_Stun_Easy = 1; 
    private const float Knockback_Stun_Hard = 0.95f; 
    private const float Knockback_Stun_Insane = 0.9f;

    /// <summary>
    /// Enemy health rises slowly: Insane returns 1.15, 15% above Normal.
    /// </summary>
    private const float Enemy_Health_Easy = 1f; 
    private const float Enemy_Health_Hard = 1.05f; 
    private const float Enemy_Health_Insane = 1.15f;

    /// <summary>
    /// Whole-number amounts rather than factors: 0, 1 or 2 for Normal, Hard and Insane.
    /// </summary>
    private const int Health_Spawn_Decrease_Easy = 0;
    private const int Health_Spawn_Decrease_Hard = 1;
    private const int Health_Spawn_Decrease_Insane = 2;
    #endregion

    public static float GetWaveLengthMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Wave_Length_Easy;
            case Constants.Difficulty.Hard:
                return Wave_Length_Hard;
            case Constants.Difficulty.Insane:
                return Wave_Length_Insane;
        }

        // Reached for Difficulty.None, which has no case above, and for any integer cast to
        // Difficulty that matches no named level.
        return Wave_Length_Easy;
    }

    public static float GetBurstSizeMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Burst_Size_Easy;
            case Constants.Difficulty.Hard:
                return Burst_Size_Hard;
            case Constants.Difficulty.Insane:
                return Burst_Size_Insane;
        }

        return Burst_Size_Easy;
    }

    public static float GetBurstDelayMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Burst_Delay_Easy;
            case Constants.Difficulty.Hard:
                return Burst_Delay_Hard;
            case Constants.Difficulty.Insane:
                return Burst_Delay_Insane;
        }

        return Burst_Delay_Easy;
    }

    public static float GetScoreMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Score_Easy;
            case Constants.Difficulty.Hard:
                return Score_Hard;
            case Constants.Difficulty.Insane:
                return Score_Insane;
        }

        return Score_Easy;
    }

    public static float GetUpgradeChanceMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Upgrade_Chance_Easy;
            case Constants.Difficulty.Hard:
                return Upgrade_Chance_Hard;
            case Constants.Difficulty.Insane:
                return Upgrade_Chance_Insane;
        }

        return Upgrade_Chance_Easy;
    }

    /// <summary>
    /// Declared internal, unlike the other getters, so only code in the same assembly can call it.
    /// </summary>
    internal static float GetAttackDelayMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Attack_Delay_Easy;
            case Constants.Difficulty.Hard:
                return Attack_Delay_Hard;
            case Constants.Difficulty.Insane:
                return Attack_Delay_Insane;
        }

        return Attack_Delay_Easy;
    }

    public static float GetKnockbackStunMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Knockback_Stun_Easy;
            case Constants.Difficulty.Hard:
                return Knockback_Stun_Hard;
            case Constants.Difficulty.Insane:
                return Knockback_Stun_Insane;
        }

        return Knockback_Stun_Easy;
    }

    public static float GetEnemyHealthMultiplier()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Enemy_Health_Easy;
            case Constants.Difficulty.Hard:
                return Enemy_Health_Hard;
            case Constants.Difficulty.Insane:
                return Enemy_Health_Insane;
        }

        return Enemy_Health_Easy;
    }

    /// <summary>
    /// Returns an int, unlike the float getters above.
    /// </summary>
    public static int GetHealthSpawnDecrease()
    {
        switch (GameManager.instance.currentDifficulty)
        {
            case Constants.Difficulty.Normal:
                return Health_Spawn_Decrease_Easy;
            case Constants.Difficulty.Hard:
                return Health_Spawn_Decrease_Hard;
            case Constants.Difficulty.Insane:
                return Health_Spawn_Decrease_Insane;
        }

        return Health_Spawn_Decrease_Easy;
    }
}
