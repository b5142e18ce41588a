/*
 * Circles the active beast at radius 7 with the counter-clockwise flag on, getting faster as the
 * beast's combo grows, and damages enemies and enemy weapons it touches by the speed-orbiter and
 * mastery mutation values.
 */
using UnityEngine;

public class GizmoOrbiterSpeed : Gizmo
{
    private const float Base_Move_Speed = 5.0f;
    private const float Move_Speed_Per_Combo = 0.75f;
    private const float Max_Move_Speed = 25.0f;
    private const float Orbit_Distance = 7.0f;
    private const bool Counter_Clockwise = true;
	private const float Knockback = 0.1f;
	
	private Animator _animator;
	
	protected override void Awake()
	{
		base.Awake();
		
		_animator = gameObject.GetComponent<Animator>();
	}

    protected override void Update()
    {
        // Speed is 5 plus 0.75 per combo: a combo of 8 gives 5 + 6 = 11, and from a combo of 27
        // upward (5 + 20.25 = 25.25) the clamp holds it at 25. The lower bound keeps a zero or
        // negative combo at 5.
        var movespeed = Base_Move_Speed + (GameManager.instance.activeBeastClass.comboCount * Move_Speed_Per_Combo);
        movespeed = Mathf.Clamp(movespeed, Base_Move_Speed, Max_Move_Speed);
        gameObject.RotateAroundBeast(movespeed, Counter_Clockwise, Orbit_Distance, false, false, out _);
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);
		
		_animator.SetTrigger("Fire");
        enemy.TakeDamage(GetDamage(), Knockback, 0, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
    }

    protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
    {
        enemyWeapon.GetHit(GetDamage());
    }

    private float GetDamage()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        var returnValue = activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterSpeedDamage);
        returnValue += activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
        return returnValue;
    }
}
