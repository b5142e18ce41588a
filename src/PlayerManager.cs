/*
 * Holds the player's currency, 2x multiplier flag, completed runs, daily ad count, and ad-reset
 * and daily-reward times, and raises a static event whenever one of them is set. Values arrive
 * when SaveManager reports that loading is complete. Each property is then assigned, which
 * notifies listeners, and the load is acknowledged back to SaveManager.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Analytics;

public class PlayerManager : MonoBehaviour
{
    public delegate void CurrencyEvent( int newCurrency );
    public delegate void MultiplierEvent( bool hasMultiplier );
    public delegate void CompleteRunEvent( int completedRuns );
    public delegate void AdCountEvent( int adCount );
	public delegate void AdTimeEvent( DateTime adResetTime );
	public delegate void DailyRewardEvent( DateTime rewardTime );

	/// <summary>
	/// The events are static, so subscribers stay attached regardless of which instance is current.
	/// </summary>
	public static CurrencyEvent onBioBitsUpdate;
    public static MultiplierEvent onBioBitsMultiplierUpdate;
    public static CompleteRunEvent onCompletedRun;
    public static AdCountEvent onAdCountChange;
	public static AdTimeEvent onAdTimeReset;
	public static DailyRewardEvent onDailyReward;

	static PlayerManager _instance;
	public static PlayerManager instance { get { return _instance; } }

	int _totalBioBits;
	public int totalBioBits
	{
		get { return _totalBioBits; }
		set
		{
			// Negative totals are clamped to 0, so 100 minus 150 stores 0, and the event fires
			// even when the value is unchanged.
			_totalBioBits = Mathf.Max( 0, value );
            if( onBioBitsUpdate != null )
                onBioBitsUpdate.Invoke( _totalBioBits );
        }
    }

    bool _has2xBioBitsMultiplier;
    public bool has2xBioBitsMultiplier
    {
        get { return _has2xBioBitsMultiplier; }
        set
        {
            // Only this property ignores repeated values, so listeners hear only real changes.
            if( value == _has2xBioBitsMultiplier )
                return;

            _has2xBioBitsMultiplier = value;
            if( onBioBitsMultiplierUpdate != null )
                onBioBitsMultiplierUpdate.Invoke( value );
        }
    }

    int _completedRuns;
    public int completedRuns
    {
        get { return _completedRuns; }
        set
        {
            _completedRuns = value;
            if( onCompletedRun != null )
                onCompletedRun.Invoke( _completedRuns );
        }
    }

    int _dailyAdCount;
	public int dailyAdCount
	{
		get { return _dailyAdCount; }
		set
		{
			_dailyAdCount = value;
            if( onAdCountChange != null )
                onAdCountChange.Invoke( value );
        }
    }

	DateTime _adWatchResetTime;
    public DateTime adWatchResetTime
    {
        get { return _adWatchResetTime; }
        set
        {
			_adWatchResetTime = value;
            if( onAdTimeReset != null )
                onAdTimeReset.Invoke( value );
        }
    }

	DateTime _dailyRewardTime;
    public DateTime dailyRewardTime
    {
        get { return _dailyRewardTime; }
        set
        {
            _dailyRewardTime = value;
            if( onDailyReward != null )
                onDailyReward.Invoke( value );
        }
    }

    void Awake()
	{
        _instance = this;

        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
	}

	void HandleEvent_SaveManager_LoadSaveDataComplete( SaveBlob saveBlob )
	{
		// Each assignment goes through a property setter, so listeners are notified of every
		// loaded value.
		totalBioBits = saveBlob.totalBioBits;
        has2xBioBitsMultiplier = saveBlob.biobitsMultiplier;
        completedRuns = saveBlob.completedRuns;
        dailyAdCount = saveBlob.adsWatched;
		// "O" is the round-trip format, and ParseExact throws a FormatException on a string in any
		// other form, which stops LoadOk from being reached.
		dailyRewardTime = DateTime.ParseExact( saveBlob.dailyRewardTime, "O", CultureInfo.InvariantCulture );
		adWatchResetTime = DateTime.ParseExact( saveBlob.adResetTime, "O", CultureInfo.InvariantCulture );

        // Reports back to SaveManager only after every field has been applied.
        SaveManager.instance.LoadOk();
	}
}
