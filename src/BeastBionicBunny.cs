/*
 * Gives the Bionic Bunny its stats and a timed berserk power. BeastPower shakes the map, places a
 * steam blast at the beast and starts a coroutine that holds the berserk and miss-prevention
 * flags. While the power plays, the animation's FrameEventPower1 spawns the berserk weapon at the
 * weapon loader. When berserk ends the beast returns to Idle, and miss prevention lasts
 * Power_Miss_Buffer seconds longer.
 */
using System.Collections;
using UnityEngine;

public class BeastBionicBunny : Beast
{
    public const float Power_Duration = 5.0f;
    public const float Power_Miss_Buffer = 0.2f;

    public WeaponManager.BeastWeaponType berserkWeaponType;

    protected override void InitStats()
    {
        maxHealth = 4;
        startingDamage = 100.0f;
        basePowerCooldown = 25.0f;
        knockback = 2.0f;
    }

    public override BeastManager.BeastType beastType
    {
        get { return BeastManager.BeastType.BionicBunny; }
    }

    protected override void BeastPower()
    {
        base.BeastPower();

        MapManager.instance.Shake(1.0f, 0.75f, 0.45f);

        GameObject particleGo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.SteamBlast);
        MapManager.instance.ParentObjectToLoaderAtBeast(particleGo, MapManager.MapLoader.Gizmo);

        StartCoroutine(BeastPowerDurationRoutine());
    }

    public override void FrameEventPower1()
    {
        base.FrameEventPower1();
        GameObject weaponGo = WeaponManager.instance.CreateBeastWeapon(berserkWeaponType);
        // The weapon loader's world position is turned into the weapon loader's local space so the
        // pooled weapon lands exactly where the beast holds it.
        Vector3 weaponLocalPosition = EpicUtils.ConvertWorldPositionToLocal(weaponLoader.transform.position, MapManager.instance.loaderWeapon.transform);
        MapManager.instance.ParentObjectToLoader(weaponGo, MapManager.MapLoader.Weapon, weaponLocalPosition, transform.localRotation, true, false);

        Animator anim = weaponGo.GetComponent<Animator>();
        if (anim != null)
        {
            anim.SetTrigger("Fire");
        }
        // Hands off to the weapon's own start-up, which for a flying weapon sets its target and
        // starts its timer.
        weaponGo.GetComponent<BeastWeapon>().CustomSpawnLogic();
    }

    private IEnumerator BeastPowerDurationRoutine()
    {
        isBerserk = true;
        isMissPreventActive = true;
        yield return new WaitForSeconds(Power_Duration);
        TriggerAnimation(AnimationTrigger.Idle);
        isBerserk = false;

        yield return new WaitForSeconds(Power_Miss_Buffer);
        isMissPreventActive = false;
    }
}
