/*
 * Spawns pooled popups (floating text) under one of two holder transforms, driven by a PopupParams
 * that picks the prefab, holder, size, position, duration and fade. The typed helpers fill in
 * fixed settings for each kind of popup and all end in CreatePopup. Awake makes this the static
 * instance and subscribes to enemy damage, crit and death events, the beast's multikill event and
 * end-game cleanup, so most popups appear without any caller touching this class. DestroyPopups
 * clears pooled popups and the holders' children; it runs on end-game cleanup and before every
 * disabled-message popup.
 */
using UnityEngine;

public class PopupUIManager : MonoBehaviour 
{
	public GameObject popupPrefab;
    public GameObject popupScorePrefab;
    public GameObject popupOnBackgroundPrefab;
    public GameObject popupDamagePrefab;
    public GameObject popupCriticalPrefab;
    public GameObject popupRampagePrefab;
    public GameObject popupScrapBonusPrefab;
    public GameObject popupPauseCountdownPrefab;
    public GameObject popupTextYellowPrefab;
    public GameObject loaderPopup;
    public GameObject loaderPopupHigh;
    public GameObject imageDisabler;
    static PopupUIManager _instance;

    /// <summary>
    /// World-space offsets added to the target's position. For example, a beast at y=2 puts the
    /// rampage text at y=3.62 and the scrap line at y=3.25, 0.37 lower, so the scrap line sits
    /// under the rampage line.
    /// </summary>
    private readonly Vector3 Score_Offset           = new Vector3(0f, 0.2f, 0f);
    private readonly Vector3 Damage_Offset          = new Vector3(0f, -0.3f, 0f);
    private readonly Vector3 Crit_Offset            = new Vector3(0f, -0.045f, 0f);
    private readonly Vector3 Multikill_Offset       = new Vector3(0f, 1.62f, 0f);
    private readonly Vector3 Multikill_Score_Offset = new Vector3(0f, 1.25f, 0f);

    public static PopupUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #region Mono

	private void Awake()
	{
		_instance = this;
        Enemy.onDeath += HandleEvent_Enemy_Death;
        Enemy.onTakeDamage += HandleEvent_Enemy_TakeDamage;
        Enemy.onCrit += HandleEvent_Enemy_Crit;
        Beast.onMultikillEnd += HandleEvent_Beast_Multikill;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
		// The disabler image starts hidden and stays that way until ShowDisabler is called.
		imageDisabler.SetActive(false);
	}

    #endregion

    public void CreatePopup(PopupParams popupParams)
    {
		// The prefab comes from the popup type, and any type without its own case falls back to
		// the plain text prefab.
		GameObject popupPrefabObj = this.GetPopupPrefab (popupParams.popupType);

		Transform popupHolderTransform;
		// Only High selects loaderPopupHigh; Normal and any other value go to loaderPopup.
		switch (popupParams.popupLoader)
		{
		case PopupParams.PopupLoader.Normal:
			popupHolderTransform = loaderPopup.transform;
			break;
		case PopupParams.PopupLoader.High:
			popupHolderTransform = loaderPopupHigh.transform;
			break;
		default:
			popupHolderTransform = loaderPopup.transform;
			break;
		}

		// The pool spawns the prefab under the chosen holder and is given the screen-width and
		// screen-height fractions from the params.
		GameObject spawnedPopupObj = ObjectPool.SpawnPopup (popupPrefabObj, popupParams.percentOfScreenWidth, popupParams.percentOfScreenHeight, popupHolderTransform);
        // Forces unit scale on the spawned object, whatever the pool or the reparenting left on
        // it.
        spawnedPopupObj.transform.localScale = Vector3.one;
        Popup popup = spawnedPopupObj.GetComponent<Popup>();
        // Params are applied before the popup is activated and started, so both of those steps see
        // this call's message, position and timing.
        popup.SetParams(popupParams);
        popup.CustomActivate();
        popup.StartPopup();
    }

    public GameObject GetPopupPrefab(PopupParams.PopupType type)
    {
        GameObject prefab;
        switch (type)
        {
            case (PopupParams.PopupType.Score):
                prefab = this.popupScorePrefab;
                break;
            case (PopupParams.PopupType.Text):
                prefab = this.popupPrefab;
                break;
            case (PopupParams.PopupType.TextOnBackground):
                prefab = this.popupOnBackgroundPrefab;
                break;
            case (PopupParams.PopupType.Damage):
                prefab = this.popupDamagePrefab;
                break;
            case (PopupParams.PopupType.Critical):
                prefab = this.popupCriticalPrefab;
                break;
            case (PopupParams.PopupType.Rampage):
                prefab = this.popupRampagePrefab;
                break;
            case (PopupParams.PopupType.ScrapBonus):
                prefab = this.popupScrapBonusPrefab;
                break;
            case (PopupParams.PopupType.PauseCountdown):
                prefab = this.popupPauseCountdownPrefab;
                break;
            case (PopupParams.PopupType.TextYellow):
                prefab = this.popupTextYellowPrefab;
                break;
            default:
                prefab = this.popupPrefab;
                break;
        }
        return prefab;
    }

    public void CreateScorePopup(int score, Vector3 enemyPosition)
    {
        PopupParams popupParams = new PopupParams();
        popupParams.popupType = PopupParams.PopupType.Score;
        popupParams.msg = score.ToString();
        // Score text sits 0.2 units above the enemy, higher than damage text, which sits 0.3
        // below.
        popupParams.worldPosition = enemyPosition + this.Score_Offset;
        popupParams.percentOfScreenWidth = 0.2f;
        popupParams.percentOfScreenHeight = 0.039f;
        popupParams.durationSeconds = 0.6f;
        popupParams.fadeOut = true;
        popupParams.fadeOutDuration = 0.25f;
        CreatePopup(popupParams);
    }

    /// <summary>
    /// Shows an error message on the high holder after clearing all existing popups and playing the
    /// error sound. A null offset places the popup at the world origin. A given offset is used as
    /// the absolute world position and is not added to anything.
    /// </summary>
    public void CreateDisabledPopup(string msg, Vector3? offset = null)
    {
        DestroyPopups();
        AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Error);

        PopupParams popupParams = new PopupParams();
        popupParams.popupType = PopupParams.PopupType.TextOnBackground;
        popupParams.msg = msg;
        if (offset == null)
        {
            popupParams.worldPosition = Vector3.zero;
        } 
        else
        {
            popupParams.worldPosition = offset.Value;
        }
        popupParams.percentOfScreenWidth = 0.75f;
        popupParams.percentOfScreenHeight = 0.1f;
        popupParams.durationSeconds = 3f;
        popupParams.fadeOut = true;
        popupParams.fadeOutDuration = 0.25f;
		popupParams.popupLoader = PopupParams.PopupLoader.High;
        CreatePopup(popupParams);
    }

    public void CreateDamagePopup(int damage, Vector3 enemyPosition)
    {
        PopupParams popupParams = new PopupParams();
        popupParams.popupType = PopupParams.PopupType.Damage;
        popupParams.msg = damage.ToString();
        popupParams.worldPosition = enemyPosition + this.Damage_Offset;
        popupParams.percentOfScreenWidth = 0.19f;
        popupParams.percentOfScreenHeight = 0.026f;
        popupParams.durationSeconds = 0.6f;
        popupParams.fadeOut = true;
        popupParams.fadeOutDuration = 0.25f;
        CreatePopup(popupParams);
    }

    public void CreateCriticalPopup(Vector3 enemyPosition)
    {
        PopupParams popupParams = new PopupParams();
        popupParams.popupType = PopupParams.PopupType.Critical;
        popupParams.msg = "CRITICAL!";
        popupParams.worldPosition = enemyPosition + this.Crit_Offset;
        popupParams.percentOfScreenWidth = 0.3f;
        popupParams.percentOfScreenHeight = 0.03f;
        popupParams.durationSeconds = 0.6f;
        popupParams.fadeOut = true;
        popupParams.fadeOutDuration = 0.25f;
        CreatePopup(popupParams);
    }

    /// <summary>
    /// Creates two popups at the active beast, the kill count and the bonus line; for example, 5
    /// kills gives "5 Bot Rampage!". This requires GameManager.instance.activeBeastObject to be
    /// set, and both popups read its position at call time.
    /// </summary>
    public void CreateMultikillPopup(int killCount, int scoreBonus)
    {
        PopupParams rampagePopupParams = new PopupParams();
        rampagePopupParams.msg = killCount + " Bot Rampage!";
        rampagePopupParams.popupType = PopupParams.PopupType.Rampage;
        rampagePopupParams.worldPosition = GameManager.instance.activeBeastObject.transform.position + this.Multikill_Offset;
        rampagePopupParams.percentOfScreenWidth = 0.85f;
        rampagePopupParams.percentOfScreenHeight = 0.035f;
        rampagePopupParams.durationSeconds = 1.5f;
        rampagePopupParams.fadeOut = true;
        rampagePopupParams.fadeOutDuration = 0.3f;
        CreatePopup(rampagePopupParams);

        PopupParams scrapPopupParams = new PopupParams();
        scrapPopupParams.msg = EpicUtils.formatNumberWithCommas(scoreBonus) + " Scrap";
        scrapPopupParams.popupType = PopupParams.PopupType.ScrapBonus;
        scrapPopupParams.worldPosition = GameManager.instance.activeBeastObject.transform.position + this.Multikill_Score_Offset;
        scrapPopupParams.percentOfScreenWidth = 0.85f;
        scrapPopupParams.percentOfScreenHeight = 0.035f;
        scrapPopupParams.durationSeconds = 1.5f;
        scrapPopupParams.fadeOut = true;
        scrapPopupParams.fadeOutDuration = 0.3f;
        CreatePopup(scrapPopupParams);
    }

    /// <summary>
    /// Covers the full screen width and 30% of its height, for the duration the caller passes in;
    /// it is the only popup here that sets useRealTime.
    /// </summary>
    public void CreateCountdownPopup(int number, float durationSeconds)
    {
        PopupParams popupParams = new PopupParams();
        popupParams.msg = number.ToString();
        popupParams.popupType = PopupParams.PopupType.PauseCountdown;
        popupParams.worldPosition = GameManager.instance.activeBeastObject.transform.position;
        popupParams.percentOfScreenWidth = 1f;
        popupParams.percentOfScreenHeight = 0.3f;
        popupParams.durationSeconds = durationSeconds;
        popupParams.useRealTime = true;
        CreatePopup(popupParams);
    }

    /// <summary>
    /// Clears spawned Score, Text and TextOnBackground popups through the pool. It then destroys
    /// all remaining children of both holders, which also removes other popup kinds spawned under
    /// them, such as damage, crit, rampage, scrap and countdown.
    /// </summary>
    public void DestroyPopups()
    {
        ObjectPool.DestroyAll(this.popupScorePrefab);
        ObjectPool.DestroyAll(this.popupPrefab);
        ObjectPool.DestroyAll(this.popupOnBackgroundPrefab);
        EpicUtils.DestroyAllChildren(this.loaderPopup);
        EpicUtils.DestroyAllChildren(this.loaderPopupHigh);
    }

    #region Event Handlers

    void HandleEvent_Enemy_Crit(Enemy enemy)
    {
        CreateCriticalPopup(enemy.transform.position);
    }

    void HandleEvent_Beast_Multikill(int killCount, int scoreBonus)
    {
        CreateMultikillPopup(killCount, scoreBonus);
    }

    void HandleEvent_Enemy_TakeDamage(DelegateParams.EnemyDamage enemyDamageParams)
    {
        // No damage popup for enemies worth no score, or when the damage event asks for none.
        if (enemyDamageParams.enemy.scoreValue == 0 || !enemyDamageParams.showDamagePopup)
        {
            return;
        }

        CreateDamagePopup(enemyDamageParams.damage, enemyDamageParams.enemy.transform.position);
    }

    void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath enemyDeathParams)
    {
        // Zero or negative scores show nothing; a kill worth 50 shows "50" just above the enemy.
        if (enemyDeathParams.score <= 0)
        {
            return;
        }

        CreateScorePopup(enemyDeathParams.score, enemyDeathParams.enemy.transform.position);
    }

    void HandleEvent_GameManager_EndGameCleanup()
    {
        DestroyPopups();
    }

    #endregion

	public void ShowDisabler()
	{
		this.imageDisabler.SetActive (true);
	}

	public void HideDisabler()
	{
		this.imageDisabler.SetActive (false);
	}
}
