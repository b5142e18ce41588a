/*
 * Runs a bomber through a seven-step flyover tracked by _currentBehaviorStep, which advances from
 * one Move call to the next. It flies to a safe distance from the beast and grows while drifting
 * in. It then dashes onto the beast and drops one or two bomb enemies, dashes out to the far side,
 * shrinks while drifting away, and finally flies offscreen and dies. _moveTo and
 * _currentBehaviorStepTime carry the current target and the scale timer from one step to the next.
 */
using UnityEngine;
using System;

public class EnemyBomber : Enemy
{

	private const float Safe_Distance = 9.75f;
	private const float Offscreen_Distance = 18f;
	
	private const float Flyover_Scale = 1.2f;
	private const float Scale_Change_Duration = 0.8f;

	private const float Slow_Speed = 2f;
	private const float Charge_Speed = 18f;
	private const float Bomb_Distance = 2.2f;

	private const float Bomb_Base_Duration = 0.75f;
	private const float Bomb_Extra_Duration = 0.2f;
	
	private int _currentBehaviorStep = 0;
	private Vector2 _moveTo;
	private float _currentBehaviorStepTime = 0;
	private int _bombsToDrop;
	
	#region Constructors
	
	public EnemyBomber() : base()
	{
	}
	
	#endregion
	
	#region Init
	
	protected override void InitStats()
	{
		maxHealth = 1f;
		moveSpeed = 4f;
		scoreValue = 0;
		knockbackMultiplier = 0f;
		doesIgnoreOffset = true;
		startZOrder = -20f;
		
		// Step 1 is the first case in the switch. The field's default of 0 matches no case, so
		// Move would do nothing if it were left at 0.
		_currentBehaviorStep = 1;
	}
	
	#endregion

    #region Base Overrides
	
	protected override void Move()
	{
		DoBombDropBehavior();
	}

	private void DoBombDropBehavior()
	{
		switch (_currentBehaviorStep)
		{
			case 1:
				_moveTo = gameObject.GetPointAtDistanceFromBeast(Safe_Distance, Vector2.zero);
				_currentBehaviorStep++;
				break;

			case 2:
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
				if ((Vector2)transform.localPosition == _moveTo) {
					_currentBehaviorStep++;
					_currentBehaviorStepTime = Scale_Change_Duration;
				}
				break;

			case 3:
				_currentBehaviorStepTime -= Time.deltaTime;
				// The scale grows from 1 to Flyover_Scale as the timer runs down. For example,
				// with 0.4 of 0.8 seconds left it is 1.2 - 0.2 * 0.5 = 1.1.
				float newScale = Flyover_Scale - (Mathf.Abs(Flyover_Scale - 1f) * (_currentBehaviorStepTime / Scale_Change_Duration));
				transform.localScale = new Vector3(newScale, newScale, 1f);
				gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, Slow_Speed);
				if (_currentBehaviorStepTime <= 0) {
					transform.localScale = new Vector3(Flyover_Scale, Flyover_Scale, 1f);
					_currentBehaviorStep++;
					// The exit target is chosen here, from the bomber's current position, on the
					// far side of the beast from it.
					_moveTo = gameObject.GetPointOnOtherSideOfBeast(Safe_Distance, Vector2.zero);
				}
				break;

			case 4:
				gameObject.MoveTowardsPosition(MapManager.instance.beastLocalPosition, Vector2.zero, Charge_Speed * 1.5f);
				if ((Vector2)transform.localPosition == (Vector2)MapManager.instance.beastLocalPosition) {
					// One or two bombs: EpicRandom.Range includes its upper bound.
					_bombsToDrop = EpicRandom.Range(1, 2);
					MapManager.Spawner nextSpawner = MapManager.instance.GetRandomLaneSpawner();
					GameObject bomb;
					// One bomb gives a delay of 0.75 + 0.2 = 0.95 seconds and two bombs give 1.15
					// seconds. This value is assigned to each bomb after it is spawned.
					float bombAttackDelay = Bomb_Base_Duration + (_bombsToDrop * Bomb_Extra_Duration);
					for (int i = 0; i < _bombsToDrop; i++) {
						bomb = SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.BomberWeapon, false);
						MapManager.instance.PlaceEnemyAtSpawner(bomb, nextSpawner, false);
						bomb.GetComponent<Enemy>().attackDelay = bombAttackDelay;
						bomb.PlaceAtDistanceFromBeast(Bomb_Distance, Vector2.zero);
						// Each further bomb goes to the spawner that GetNextLaneSpawner returns
						// after the current one, and it is then placed Bomb_Distance from the
						// beast.
						nextSpawner = MapManager.instance.GetNextLaneSpawner(nextSpawner);
					}
					_currentBehaviorStep++;
				}
				break;

			case 5:
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Charge_Speed * 1.5f);
				if ((Vector2)transform.localPosition == _moveTo) {
					_currentBehaviorStep++;
					_moveTo = gameObject.GetPointAtDistanceFromBeast(Offscreen_Distance, Vector2.zero);
					_currentBehaviorStepTime = Scale_Change_Duration;
				}
				break;

			case 6:
				_currentBehaviorStepTime -= Time.deltaTime;
				// This newScale is the variable declared in case 3, since all sections of a switch
				// share one scope. Here it falls from 1.2 back to 1 as the timer runs down.
				newScale = 1 + (Mathf.Abs(Flyover_Scale - 1f) * (_currentBehaviorStepTime / Scale_Change_Duration));
				transform.localScale = new Vector3(newScale, newScale, 1f);
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Slow_Speed);
				if (_currentBehaviorStepTime <= 0) {
					transform.localScale = Vector3.one;
					_currentBehaviorStep++;
				}
				break;

			case 7:
				gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);
				if ((Vector2)transform.localPosition == _moveTo) {
					Die(false);
				}
				break;
		}
	}

    #endregion
}
