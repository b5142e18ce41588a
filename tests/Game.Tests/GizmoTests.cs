/*
 * Tests the mine and bomb-fly gizmos that the power's mutations place on the map. Each test starts
 * a run from a played save with no BioBits and clears the breakout wave with GameRun.BreakOut, so
 * wave 1 is on. It then takes the mutation through GameRun.Take and finds the spawned clone by
 * name. HitsOfAGuardOn spawns a guard, moves it onto the gizmo and collects the damage that guard
 * takes over a tenth of a second, which lets each test count and size the gizmo's blow.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The gizmos that the power's mutations leave on the map, taken as the wave over screen takes a
/// mutation: its preview, then its confirm.
/// </summary>
public class GizmoTests
{
    [Fact]
    public void AMineHitsTheFirstEnemyThatMeetsItForTheMinefieldDamageThenIsGone()
    {
        GameRun run = GameRun.StartPlayedRun(GameRun.PlayedSave(0));
        run.BreakOut();
        GameRun.Take(Mutation.MutId.SpecialMines);
        GameObject mine = GameObject.Find("GizmoMine(Clone)");
        Vector3 placed = mine.transform.localPosition;

        // Single() throws unless the guard was hit exactly once, so this also checks that the mine
        // strikes only once.
        Assert.InRange(HitsOfAGuardOn(mine).Single(), 142, 158);
        // The mine must still be where it was placed when it goes inactive.
        Assert.Equal(placed, mine.transform.localPosition);
        Assert.False(mine.activeSelf);
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void ABombFlyCirclesTheBeastAndExplodesOnTheFirstEnemyOrShotItMeets()
    {
        GameRun run = GameRun.StartPlayedRun(GameRun.PlayedSave(0));
        run.BreakOut();
        GameRun.Take(Mutation.MutId.OrbiterBomb);
        GameObject fly = GameObject.Find("GizmoOrbiterBomb(Clone)");
        Vector2 start = fly.transform.localPosition;
        // Half a second of frames must move the fly, while its distance from the beast's local
        // position stays at 7.5, to two decimal places.
        Player.Run(0.5f);
        Assert.NotEqual(start, (Vector2)fly.transform.localPosition);
        Assert.Equal(7.5f, Vector2.Distance(fly.transform.localPosition, MapManager.instance.beastLocalPosition), 2);

        Assert.InRange(HitsOfAGuardOn(fly).Single(), 142, 158);
        Assert.False(fly.activeSelf);

        // The fly goes inactive after its blow. Fighting until the power button is tappable and
        // then pressing Space uses the power, which must bring the fly back.
        run.FightUntil(() => GameRun.IsTappable("BattleControlsUIManager/btnBeastPower"), 30);
        run.Key(KeyCode.Space, 1.2f);
        Assert.True(fly.activeSelf);
        Enemy guard = WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Guard).GetComponent<Enemy>();
        // A fireball from a fresh guard is moved onto the fly's world position, so one 0.05 s step
        // must leave both the shot and the fly inactive.
        GameObject shot = guard.CreateWeapon(WeaponManager.EnemyWeaponType.Fireball, guard.weaponLoader);
        shot.transform.position = fly.transform.position;
        Player.Run(0.05f);
        Assert.False(shot.activeSelf);
        Assert.False(fly.activeSelf);
        Assert.Empty(Player.exceptions);
    }

    /// <summary>
    /// The hits that a guard set down on the gizmo takes in the next frames.
    /// </summary>
    static List<int> HitsOfAGuardOn(GameObject gizmo)
    {
        Enemy guard = WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Guard).GetComponent<Enemy>();
        var hits = new List<int>();
        // The handler counts only damage to this guard, so hits on other enemies of the wave are
        // left out.
        Enemy.onTakeDamage += damage => { if (damage.enemy == guard) hits.Add(damage.damage); };
        guard.transform.position = gizmo.transform.position;
        Player.Run(0.1f);
        return hits;
    }
}
