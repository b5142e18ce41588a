/*
 * Spins at 180 degrees a second and, on enemy contact, deals 10 damage and freezes the enemy for
 * 7.5 seconds if it survived; enemy weapons just take the 10 damage.
 */
using UnityEngine;

public class GizmoYetiIce : Gizmo
{
    private const float Initial_Damage = 10.0f;
    private const float Enemy_Freeze_Duration = 7.5f;
    private const float Rotation_Degrees_Per_Second = 180.0f;
	
    private float _zRotation;

    protected override void OnEnable()
    {
		base.OnEnable();
		
        _zRotation = 0;
    }

    protected override void Update()
    {
		base.Update();
		
        _zRotation += Rotation_Degrees_Per_Second * Time.deltaTime;
        // The angle grows each frame without wrapping; after 2 seconds it is 360, which Euler
        // treats as a full turn.
        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _zRotation));
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);
		
        enemy.TakeDamage(Initial_Damage, 0.0f, 0.0f, true, true, true, false, false, null, null);

        if (enemy.health > 0)
        {
            enemy.ApplyFreeze(Enemy_Freeze_Duration);
        }
    }
	
	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
	{
		enemyWeapon.GetHit(Initial_Damage);
	}
}
