/*
 * Drops an enemy into its lane the same way EnemyDropIn does, but from farther out and at a
 * smaller starting scale. It then stands and plays its attack animation Number_Of_Attacks times
 * before walking at the beast. DoSpawnActions resets _currentWaitTime, _numAttacks and _isWalking
 * on each spawn, and Move reads them each time it runs. Move switches to waiting to attack
 * whenever the beast is within attackRange.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyDropInProjectile : Enemy
{

	private const float Drop_In_Duration = 0.75f;
	private const float Drop_In_Distance = 9f;
	private const float Start_Scale = 2f;
	private const float Z_After_Landing = -0.1f;
	private const float Landing_Wait_Duration = 0.25f;
	private const float Attack_Delay = 1.5f;
	private const int Number_Of_Attacks = 2;
	
	private float _currentWaitTime;
	private bool _isWalking;
	private int _numAttacks;

    #region Constructors

    public EnemyDropInProjectile() : base()
    {
    }

    #endregion

    #region Init

    protected override void InitStats()
    {
		maxHealth = 300f;
		moveSpeed = 6.4f;
		attackRange = 4f;
		scoreValue = 30;
		startZOrder = -15f;
    }

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();
		_currentWaitTime = 0;
		_isWalking = false;
		_numAttacks = 0;
		gameObject.PlaceAtDistanceFromBeast(Drop_In_Distance, laneOffset);
		gameObject.GetComponent<Collider2D>().enabled = false;
		// The fall plays the custom animation while the logic state is Idle. DropInRoutine
		// switches to Moving after landing, unless a knockback is in progress.
		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.CustomState);
		transform.localScale = new Vector3(Start_Scale, Start_Scale, 1f);
		StartCoroutine(DropInRoutine());
	}

	private IEnumerator DropInRoutine()
	{
		float elapsedTime = 0;
		float scaleChange = Start_Scale - scale;
		
		while (elapsedTime < Drop_In_Duration) {
			elapsedTime += Time.deltaTime;
			float percentLeft = 1f - (elapsedTime / Drop_In_Duration);
			float newScale = scale + (scaleChange * percentLeft);
			transform.localScale = new Vector3(newScale, newScale, 1f);
			yield return null;
		}

		transform.localScale = new Vector3(scale, scale, 1f);
		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.Idle);
		gameObject.GetComponent<Collider2D>().enabled = true;
		UpdateZ(Z_After_Landing);
		yield return new WaitForSeconds(Landing_Wait_Duration);
		if (_knockbackRoutineReference == null) {
			ChangeLogicState(LogicState.Moving);
			TriggerAnimation(AnimationTrigger.Move);
		}
	}

    #endregion

    #region Base Overrides

	protected override void Move()
	{
		if (IsInAttackRange()) {
			ChangeLogicState(LogicState.WaitingToAttack);
			TriggerAnimation(AnimationTrigger.Idle);
			return;
		}

		if (_isWalking) {
			MoveTowardsBeast();
			return;
		}

		// The wait starts at 0, so the first Move call that reaches this point triggers an attack
		// at once. The second attack follows 1.5 seconds later, and walking starts 1.5 seconds
		// after that.
		_currentWaitTime -= Time.deltaTime;

		if (_currentWaitTime > 0) {
			return;
		}

		if (_numAttacks >= Number_Of_Attacks) {
			_isWalking = true;
			TriggerAnimation(AnimationTrigger.Move);
		} else {
			TriggerAnimation(AnimationTrigger.Attack);
			_numAttacks++;
			_currentWaitTime = Attack_Delay;
		}
	}

    #endregion
}
