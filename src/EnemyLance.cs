/*
 * An enemy that charges through the beast when its attack frame fires. It moves at speed 30 to a
 * point 8 units past the beast and ignores knockback for the whole charge. After arriving it
 * waits, turns to face the beast, idles, then resumes moving. Being sucked stops the charge
 * coroutine and restores knockback.
 */
using UnityEngine;
using System.Collections;

public class EnemyLance : Enemy
{
    const float Charge_Speed = 30f;
    const float Charge_Distance = 8f;

    bool _ignoreKnockback;
    IEnumerator _chargeThroughBeastRoutineReference;

    protected override void InitStats()
    {
        scoreValue = 25;
        maxHealth = 275;
        attackDelay = 0.1f;
        attackRate = 5f;
        attackRange = 3.5f;
        moveSpeed = 10f;
        startZOrder = -0.1f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _ignoreKnockback = false;
    }

    public override void FrameEventCreateWeapon()
    {
        // Set before the base call and before the charge starts, so knockback is ignored from the
        // attack frame onward.
        _ignoreKnockback = true;

        base.FrameEventCreateWeapon();

        // Stops any knockback coroutine still running, so that only the charge moves the enemy.
        if (_knockbackRoutineReference != null) { StopCoroutine(_knockbackRoutineReference); }

        // The reference is kept so that CustomPrepareForSuck can stop this charge.
        _chargeThroughBeastRoutineReference = ChargeThroughBeastRoutine();
        StartCoroutine(_chargeThroughBeastRoutineReference);
    }

    IEnumerator ChargeThroughBeastRoutine()
    {
        Vector2 moveTo = gameObject.GetPointOnOtherSideOfBeast(Charge_Distance, laneOffset);

        // Loops once per frame and ends only when the position equals the target exactly.
        while ((Vector2)gameObject.transform.localPosition != moveTo)
        {
            gameObject.MoveTowardsPosition(moveTo, Vector2.zero, Charge_Speed);
            yield return null;
        }

        // After arrival it waits 0.4 s before turning and idling, then 0.35 s more before moving,
        // so about 0.75 s pass from arrival to walking.
        yield return new WaitForSeconds(0.4f);

        gameObject.FaceBeast(laneOffset);
        ChangeLogicState(LogicState.Idle);

        yield return new WaitForSeconds(0.35f);

        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
        ChargeComplete();
    }
    
    void ChargeComplete()
    {
        _ignoreKnockback = false;
    }

    protected override void CustomPrepareForSuck()
    {
        base.CustomPrepareForSuck();

        if (_chargeThroughBeastRoutineReference != null) { StopCoroutine(_chargeThroughBeastRoutineReference); }
        ChargeComplete();        
    }

    public override void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath, AudioClip hitClip, AudioClip critClip)
    {
        // During a charge, damage still applies; only the push is removed.
        if (_ignoreKnockback) { knockback = 0f; }

        base.TakeDamage(damage, knockback, critChanceWholeNumber, canShake, canPause, showDamagePopup, canCreateHitParticle, onlyPlaySoundOnDeath, hitClip, critClip);
    }
}
