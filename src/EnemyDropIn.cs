/*
 * Makes an enemy look as if it falls into its lane. It is placed Drop_In_Distance from the beast,
 * enlarged, and has its collider turned off. A coroutine then shrinks it to its normal scale,
 * turns the collider back on and sets its landing Z, and after a short pause starts it moving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyDropIn : Enemy
{

	private const float Drop_In_Duration = 0.75f;
	private const float Start_Scale = 2.25f;
	private const float Z_After_Landing = -0.1f;
	private const float Duration_WaitAfterLanding_Seconds = 0.25f;
	private const float Drop_In_Distance = 6.75f;

    #region Constructors

    public EnemyDropIn() : base()
    {
    }

    #endregion

    #region Init

    protected override void InitStats()
    {
		maxHealth = 450f;
		moveSpeed = 6.4f;
		scoreValue = 15;
        startZOrder = -15f;
		attackDelay = 0.1f;
		_startingAnimation = AnimationTrigger.CustomState;
		_startingLogicState = LogicState.Idle;
    }

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();
		gameObject.PlaceAtDistanceFromBeast(Drop_In_Distance, laneOffset);
		gameObject.GetComponent<Collider2D>().enabled = false;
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
			// The shrink is linear. For example, if scale were 1 the change would be 1.25, so
			// halfway through newScale would be 1 + 1.25 * 0.5 = 1.625.
			float newScale = scale + (scaleChange * percentLeft);
			transform.localScale = new Vector3(newScale, newScale, 1f);
			yield return null;
		}

		transform.localScale = new Vector3(scale, scale, 1f);
		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.Idle);
		gameObject.GetComponent<Collider2D>().enabled = true;
		UpdateZ(Z_After_Landing);
		yield return new WaitForSeconds(Duration_WaitAfterLanding_Seconds);
		// It only starts walking if no knockback routine is running, so a hit taken during the
		// pause is not overridden.
		if (_knockbackRoutineReference == null) {
			ChangeLogicState(LogicState.Moving);
			TriggerAnimation(AnimationTrigger.Move);
		}
	}

    #endregion
}
