using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Debug switches for testing. All of them ship off: false, 0 or null.
/// </summary>
public static class EpicDebug
{
    #region Switches

    /// <summary>
    /// Starts a run at the first real wave instead of the breakout tutorial.
    /// </summary>
    public static bool Skip_Breakout_Tutorial = false;

    /// <summary>
    /// The final boss picks a behaviour at once instead of flying in.
    /// </summary>
    public static bool Skip_Boss_Intro = false;

    public static bool Skip_Pause_On_Focus_Loss = false;
    public static bool Disable_Tutorial_Notifications = false;
    public static bool Unlock_All_Difficulties = false;

    /// <summary>
    /// Above 0, these replace the spawn count of wave 1 and of every wave up to 8.
    /// </summary>
    public static int Wave_One_Unit_Count_Override = 0;
    public static int All_Waves_Unit_Count_Override = 0;

    /// <summary>
    /// When set, this enemy is pooled in every area and replaces the random spawns.
    /// </summary>
    public static EnemyManager.EnemyType? Test_Enemy = null;

    /// <summary>
    /// When set, every auto-spawned enemy gets this upgrade.
    /// </summary>
    public static EnemyUpgrade Force_EnemyUpgrade = null;

    /// <summary>
    /// When set, the beast gets these mutations at the start of every new game.
    /// </summary>
    public static List<Mutation.MutId> Starting_Mutations = null;

    /// <summary>
    /// When set, the final boss draws its behaviours from this list only.
    /// </summary>
    public static List<EnemyFinalBoss.Behavior> Boss_Behaviors = null;

    #endregion

    #region Public Functions

    /// <summary>
    /// Logs one warning per switch that is on, so a test build can't ship unnoticed.
    /// </summary>
    public static void PrintActiveDebugSettings()
    {
        foreach (FieldInfo field in typeof(EpicDebug).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            object value = field.GetValue(null);
            if (value != null && !value.Equals(false) && !value.Equals(0))
            {
                IEnumerable list = value as IEnumerable;
                Debug.LogWarning("EpicDebug: " + field.Name + " = " + (list != null ? string.Join(", ", list.Cast<object>()) : value));
            }
        }
    }

    #endregion
}
