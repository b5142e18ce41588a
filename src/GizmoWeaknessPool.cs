/*
 * Runs a pool that stays open for 10 seconds, closes for a cooldown taken from the beast's
 * mutations, then reopens, repeating while enabled. Enemies that touch it are weakened for three
 * seconds.
 */
using UnityEngine;

public class GizmoWeaknessPool : Gizmo
{
    private const float Pool_Duration = 10f;
    private const float Weakness_Debuff_Duration = 3.0f;

    private float _currentDuration;
    private float _currentCooldown;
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
        _currentDuration = Pool_Duration;
    }

    protected override void FixedUpdate()
    {
		base.FixedUpdate();
		
        if (_activeBeast == null)
        {
            return;
        }

        // Both timers pause while the beast's timers are stopped.
        if (_activeBeast.areBeastTimersStopped)
        {
            return;
        }

        if (_currentDuration > 0)
        {
            _currentDuration -= Time.fixedDeltaTime;

            if (_currentDuration <= 0)
            {
                _animator.SetTrigger("Close");
                // With a cooldown value of 5 the pool stays closed for about 5 seconds; a value of
                // zero or less leaves both timers at or below zero, so it never reopens.
                _currentCooldown = _activeBeast.GetTotalMutationValue(Mutation.BehaviorType.WeaknessPoolCooldown);
            }
        }
        else if (_currentCooldown > 0)
        {
            _currentCooldown -= Time.fixedDeltaTime;

            if (_currentCooldown <= 0)
            {
                _animator.SetTrigger("Open");
                _currentDuration = Pool_Duration;
            }
        }
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
		base.InteractWithEnemyOnEnter(enemy);
		
        enemy.ApplyWeakness(Weakness_Debuff_Duration);
    }
}
