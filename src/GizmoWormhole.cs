/*
 * Strikes the first enemy that touches it for 300 damage, then waits out a cooldown from the
 * beast's mutations before it can strike again, triggering its Open animation when ready. It
 * starts ready on each enable.
 */
using UnityEngine;

public class GizmoWormhole : Gizmo
{
    private const float Attack_Damage = 300;

    private float _currentCooldown;
    private float _mutationCooldown;
    private Animator _animator;
    private Beast _activeBeast;

    protected override void Awake()
    {
        base.Awake();

        _animator = gameObject.GetComponent<Animator>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        _activeBeast = GameManager.instance.activeBeastClass;
        _currentCooldown = 0;
    }

    protected override void Update()
    {
        base.Update();
		
        if (_activeBeast == null)
        {
            return;
        }

        if (_activeBeast.areBeastTimersStopped)
        {
            return;
        }
		
        // Counts down only while positive and not paused; the Open trigger fires on the frame the
        // cooldown crosses zero.
        if (_currentCooldown > 0)
        {
            _currentCooldown -= Time.deltaTime;

            if (_currentCooldown <= 0)
            {
                _animator.SetTrigger("Open");
            }
        }
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        if (_currentCooldown > 0)
        {
            return;
        }
		
		base.InteractWithEnemyOnEnter(enemy);
		
        _animator.SetTrigger("Attack");
        // A crit chance of 100: outside the tutorial wave, the strike always crits.
        enemy.TakeDamage(Attack_Damage, 0.5f, 100.0f, true, true, true, false, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
        // A cooldown value of 4 blocks strikes for about 4 seconds; zero or less leaves it ready
        // at once and Open never fires.
        _currentCooldown = _activeBeast.GetTotalMutationValue(Mutation.BehaviorType.WormholeCooldown);
    }
}
