/*
 * Base for pooled weapons spawned by the active beast. A 2D trigger contact with an enemy or an
 * enemy shot is routed to InteractWithEnemy or InteractWithEnemyWeapon. Those can call
 * MakeContact, which marks a hit and may recycle the weapon. The beast is told the attack's
 * outcome through CompleteAttack at most once per enable, at the first contact or at the
 * animation's end. OnEnable resets both flags when the pool reuses the object.
 */
using UnityEngine;
using System.Collections;

public abstract class BeastWeapon : MonoBehaviour
{
	public ParticleManager.ParticleType destroyParticleType;

	public bool destroyOnContact;
	public float destroyDelay;

    protected bool _attackComplete;
    
    /// <summary>
    /// Set only by MakeContact and reported to the beast as the attack's result.
    /// </summary>
    protected bool didWeaponHit { get; private set; }

    public float weaponDamage
    {
        get
        {
            Beast beast = GameManager.instance.activeBeastClass;
            // The beast's damage plus the summed weapon-damage mutations; 100 with a +20 mutation
            // gives 120.
            return beast.damage + beast.GetTotalMutationValue(Mutation.BehaviorType.IncreaseWeaponDamage);
        }
    }

	protected virtual void Awake()
	{
		// destroyDelay is read only in MakeContact's destroyOnContact branch, so any other setup
		// leaves it unused.
		if (!destroyOnContact && destroyDelay > 0.0f) {
			Debug.LogWarning("Destroy Delay will be ignored on BeastWeapon: " + this.name);
		}
	}

    protected virtual void Update() {}
	protected virtual void LateUpdate() {}

	protected virtual void OnEnable()
	{
		didWeaponHit = false;
        _attackComplete = false;
	}

    /// <summary>
    /// Called at the end of the weapon's animation: if nothing hit, the beast gets a miss, and then
    /// the weapon goes back to the pool.
    /// </summary>
    public void FrameEventEndOfTimeline()
    {
        CompleteAttackIfNotCompleted();
        Recycle();
    }

    /// <summary>
    /// The _attackComplete guard keeps CompleteAttack from firing twice when a contact and the
    /// timeline end both happen.
    /// </summary>
    protected virtual void CompleteAttackIfNotCompleted()
    {
        if (!_attackComplete)
        {
            _attackComplete = true;
            GameManager.instance.activeBeastClass.CompleteAttack(didWeaponHit);
        }
    }

	protected void Recycle()
	{
		ObjectPool.Recycle(this.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Colliders tagged as neither enemy nor enemy weapon are ignored.
		if (other.gameObject.CompareTag(Constants.ObjectTag.Enemy.ToString())) {
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			InteractWithEnemy(enemy);
		}
        else if (other.gameObject.CompareTag(Constants.ObjectTag.EnemyWeapon.ToString()))
        {
            EnemyWeapon enemyWeapon = other.gameObject.GetComponent<EnemyWeapon>();
            InteractWithEnemyWeapon(enemyWeapon);
        }
	}

    public virtual void CustomSpawnLogic()
    {
    }

	protected virtual void InteractWithEnemy(Enemy enemy)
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

        MakeContact();
        enemy.TakeDamage(weaponDamage, beast.knockback, beast.critChance, true, true, true, true, false, beast.GetRandomHitClip(), beast.GetCritClip());


        // The knockback burst shows only on enemies that survive the hit, and only when a
        // knockback mutation is active.
        if (enemy.health > 0 && (beast.GetTotalMutationValue(Mutation.BehaviorType.KnockbackPercent) > 0.0f))
        {
			ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.KnockbackExplosion, enemy.transform.localPosition, 0.0f, MapManager.MapLoader.High);
        }
	}

    protected virtual void InteractWithEnemyWeapon(EnemyWeapon enemyWeapon)
    {
        if (enemyWeapon == null)
        {
            return;
        }

        // Both flags are read before GetHit runs.
        bool isShotDestroyed = enemyWeapon.destroyOnWeaponCollide;
        bool isShotReflected = enemyWeapon.reflectOnWeaponCollide;
        Beast beast = GameManager.instance.activeBeastClass;

        enemyWeapon.GetHit(weaponDamage, beast.critChance);
        // Striking a shot counts as a hit only if the shot is destroyed or reflected.
        if (isShotDestroyed || isShotReflected)
        {
            MakeContact();
        }
    }

    protected virtual void CustomDelayedDestroyActions()
    {
        StartCoroutine(DestroyDelayRoutine());
    }

	protected virtual void MakeContact()
	{
        didWeaponHit = true;

        // Completes the attack before any recycle, so the hit is reported while this weapon is
        // still active.
        CompleteAttackIfNotCompleted();

		if (destroyOnContact) {
            if (destroyParticleType != ParticleManager.ParticleType.None)
            {
                ParticleManager.instance.CreateParticleOnObject(destroyParticleType, gameObject, MapManager.MapLoader.High);
            }

            // A positive delay lets the weapon linger through a subclass's delayed-destroy
            // actions; otherwise it is recycled at once.
            if(destroyDelay > 0)
            {
                CustomDelayedDestroyActions();
            }
            else
            {
                Recycle();    
            }
		}
	}

	private IEnumerator DestroyDelayRoutine()
	{
		yield return new EpicUtils.WaitForRealSeconds(destroyDelay);
		Recycle();
	}
}
