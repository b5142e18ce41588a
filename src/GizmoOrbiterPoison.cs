/*
 * Circles the active beast at radius 8.5 and speed 15, poisoning each enemy it touches for two
 * seconds instead of dealing direct damage. Poison strength is the sum of the poison-orbiter and
 * mastery mutation values.
 */
using UnityEngine;

public class GizmoOrbiterPoison : Gizmo
{
    private const float Move_Speed = 15.0f;
    private const float Orbit_Distance = 8.5f;
    private const float Poison_Duration = 2.0f;
    private const bool Counter_Clockwise = false;
   
    private Animator _animator;
	
	protected override void Awake()
	{
		base.Awake();
		
		_animator = gameObject.GetComponent<Animator>();
	}

    protected override void Update()
    {
        gameObject.RotateAroundBeast(Move_Speed, Counter_Clockwise, Orbit_Distance, false, false, out _);
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);
		
		_animator.SetTrigger("Fire");
		enemy.ApplyPoison(GetDamage(), Poison_Duration);
    }

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		// Enemy weapons always take a fixed 1 damage, whatever the beast's mutation values.
		enemyWeapon.GetHit(1);
	}
    private float GetDamage()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        var returnValue = activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterPoisonDamage);
        returnValue += activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
        return returnValue;
    }
}
