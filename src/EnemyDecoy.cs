/*
 * Sets up an enemy that spawns a decoy weapon at a different spawner, then walks slowly down its
 * lane to Charge_Distance from the beast. From there it switches to Charge_Speed and heads at the
 * beast. Whenever the beast comes within attackRange, it stops and waits to attack.
 */
using UnityEngine;

public class EnemyDecoy : Enemy
{
	private const float Slow_Speed = 2.75f;
	private const float Charge_Speed = 10f;
	private const float Charge_Distance = 9f;
	
	private Vector2 _moveTo;
	private bool _isCharging;
	
	#region Constructors
	
	public EnemyDecoy() : base()
	{
	}
	
	#endregion
	
	#region Init
	
	protected override void InitStats()
	{
		maxHealth = 300f;
		moveSpeed = Slow_Speed;
		scoreValue = 25;
		attackDelay = Knockback_Duration;
		attackRate = 1f;
		attackRange = 3.5f;
		startZOrder = -20f;
		knockbackMultiplier = 0.75f;
	}

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();
		GameObject weapon = CreateWeapon(WeaponManager.EnemyWeaponType.Decoy, weaponLoader, false, false);
		// The decoy is placed at another spawner's spawn position and turned to face the beast.
		MapManager.Spawner nextSpawner = MapManager.instance.GetRandomDifferentSpawner(spawner);
		weapon.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(nextSpawner);
		weapon.FaceBeast(Vector2.zero);
		_moveTo = gameObject.GetPointAtDistanceFromBeast(Charge_Distance, laneOffset);
		// These are reset on every spawn, so the enemy always starts with the slow walk.
		_isCharging = false;
		moveSpeed = Slow_Speed;
	}
	
	#endregion

    #region Base Overrides
	
	protected override void Move()
	{
		if (IsInAttackRange()) {
			ChangeLogicState(LogicState.WaitingToAttack);
			TriggerAnimation(AnimationTrigger.Idle);
		} else if (!_isCharging) {
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
			if ((Vector2)transform.localPosition == _moveTo) {
				_isCharging = true;
				moveSpeed = Charge_Speed;
			}
		} else {
			MoveTowardsBeast();
		}
	}

    #endregion
}
