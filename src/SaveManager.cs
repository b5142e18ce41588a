using System.Collections;
using System.IO;
using UnityEngine;

//For the system of storing data persistantly between sessions
public class SaveManager : MonoBehaviour
{
	public const string Default_Save_File = "BioBeastsSave.bio";

	//Event handler, called by the loading method. Defines what it means to load saved data
	public delegate void LoadEvent(SaveBlob saveBlob);
	public static LoadEvent onLoadSaveDataComplete;

	//Event handler called when all objects are done loading
	public delegate void DataLoadedEvent();
	public static DataLoadedEvent onSavingNowOk;
	

	static SaveManager _instance;
	public static SaveManager instance { get { return _instance; } }

	bool _canSaveYet;
	public bool canSaveYet { get { return _canSaveYet; } }
	int _loadOkCount;
	
	//Set up event handlers
	void Awake()
	{
		_instance = this;

		//Buttons
		SettingsUIManager.onClickDeleteSave += HandleClick_Settings_DeleteSave;

		//PlayerManager
		PlayerManager.onBioBitsUpdate += HandleEvent_PlayerManager_BioBitsUpdate;
		PlayerManager.onBioBitsMultiplierUpdate += HandleEvent_PlayerManager_BioBitsMultiplierUpdate;
		PlayerManager.onCompletedRun += HandleEvent_PlayerManager_CompletedRunsUpdate;
		PlayerManager.onAdCountChange += HandleEvent_PlayerManager_AdCountChange;
		PlayerManager.onAdTimeReset += HandleEvent_PlayerManager_AdTimeReset;
		PlayerManager.onDailyReward += HandleEvent_PlayerManager_DailyReward;

		//AudioManager
		AudioManager.onSoundEnabledChange += HandleEvent_AudioManager_SoundEnabledChange;
		AudioManager.onMusicEnabledChange += HandleEvent_AudioManager_MusicEnabledChange;

		//Mutation
		Mutation.onMutationLevelUp += HandleEvent_Mutation_MutationLevelUp;

		//Serum
		Serum.onInventoryUpdate += HandleEvent_Serum_InventoryUpdate;

		//Beast
		BeastData.onHighScoreUpdate += HandleEvent_BeastData_HighScoreUpdate;
		BeastData.onBeastUnlock += HandleEvent_BeastData_BeastUnlock;
		BeastData.onDifficultyComplete += HandleEvent_BeastData_DifficultyComplete;
		BeastData.onEnemiesKilledUpdate += HandleEvent_BeastData_EnemiesKilledUpdate;
		BeastData.onWinUpdate += HandleEvent_BeastData_WinUpdate;
		BeastData.onBestComboUpdate += HandleEvent_BeastData_BestComboUpdate;

		TutorialManager.onTutorialShownEvent += HandleEvent_TutorialManager_StatusUpdate;
	}

	//Event Handlers
	void HandleEvent_PlayerManager_BioBitsUpdate(int newCurrency)
	{
		// Until all loaded data has been applied, change events only reflect start-up defaults.
		// Writing them here would overwrite the values on disk before they were read back.
		if (_canSaveYet)
		{
			ES2.Save (newCurrency, GetTagPath (Constants.SaveFileTag.BioBits));
		}
	}

	void HandleEvent_PlayerManager_BioBitsMultiplierUpdate(bool hasMultiplier)
	{
		if (_canSaveYet)
		{
			ES2.Save (hasMultiplier, GetTagPath (Constants.SaveFileTag.BioBitsMultiplier));
		}
	}

	void HandleEvent_PlayerManager_CompletedRunsUpdate(int completedRuns)
	{
		if (_canSaveYet)
		{
			ES2.Save (completedRuns, GetTagPath(Constants.SaveFileTag.CompletedRuns));
		}
	}

	void HandleEvent_PlayerManager_AdCountChange(int adsWatched)
	{
		if (_canSaveYet)
		{
			ES2.Save (adsWatched, GetTagPath (Constants.SaveFileTag.AdsWatched));
		}
	}
	
	void HandleEvent_PlayerManager_AdTimeReset(System.DateTime adTimeReset)
	{
		if (_canSaveYet)
		{
			// The "O" format keeps the DateTime kind and full precision, so a later parse gives
			// back the same instant. Loading keeps it as a string, so callers must parse it.
			string dateString = adTimeReset.ToString("O"); //O means the 'round trip' format
			ES2.Save (dateString, GetTagPath(Constants.SaveFileTag.AdResetTime));
		}
	}
	
	void HandleEvent_PlayerManager_DailyReward(System.DateTime dailyRewardTime)
	{
		if (_canSaveYet)
		{
			string dateString = dailyRewardTime.ToString("O"); //O means the 'round trip' format
			ES2.Save (dateString, GetTagPath(Constants.SaveFileTag.DailyRewardTime));
		}
	}

	void HandleEvent_AudioManager_SoundEnabledChange(bool isEnabled)
	{
		if (_canSaveYet)
		{
			ES2.Save (isEnabled, GetTagPath(Constants.SaveFileTag.SoundEnabled));
		}
	}

	void HandleEvent_AudioManager_MusicEnabledChange(bool isEnabled)
	{
		if (_canSaveYet)
		{
			ES2.Save (isEnabled, GetTagPath (Constants.SaveFileTag.MusicEnabled));
		}
	}

	void HandleEvent_Mutation_MutationLevelUp()
	{
		if (_canSaveYet)
		{
			// The whole dictionary is written each time, replacing the tag's earlier value rather
			// than merging with it.
			ES2.Save (MutationManager.instance.GetMutationLevelDict (), GetTagPath (Constants.SaveFileTag.MutationLevels));
		}
	}

	void HandleEvent_Serum_InventoryUpdate()
	{
		if (_canSaveYet)
		{
			ES2.Save (SerumManager.instance.GetSerumInventoryDict (), GetTagPath (Constants.SaveFileTag.SerumInventory));
		}
	}

	void HandleEvent_BeastData_HighScoreUpdate()
	{
		if (_canSaveYet)
		{
			ES2.Save (BeastDataManager.instance.GetBeastHighScores (), GetTagPath (Constants.SaveFileTag.BeastHighScores));
		}
	}
	
	void HandleEvent_BeastData_BeastUnlock()
	{
		if (_canSaveYet)
		{
			ES2.Save (BeastDataManager.instance.GetBeastUnlocks (), GetTagPath (Constants.SaveFileTag.BeastUnlocks));
		}
	}

	void HandleEvent_BeastData_DifficultyComplete()
	{
		if (_canSaveYet)
		{
			ES2.Save (BeastDataManager.instance.GetDifficultyCompletion (), GetTagPath (Constants.SaveFileTag.DifficultyCompletion));
		}
	}

	void HandleEvent_BeastData_EnemiesKilledUpdate()
	{
		if (_canSaveYet)
		{
			ES2.Save (BeastDataManager.instance.GetEnemiesKilled (), GetTagPath (Constants.SaveFileTag.EnemiesKilled));
		}
	}

	void HandleEvent_BeastData_WinUpdate()
	{
		if (_canSaveYet)
		{
			ES2.Save (BeastDataManager.instance.GetWins (), GetTagPath (Constants.SaveFileTag.BeastWins));
		}
	}

	void HandleEvent_BeastData_BestComboUpdate()
	{
		if (_canSaveYet)
		{
			ES2.Save (BeastDataManager.instance.GetBestCombos (), GetTagPath (Constants.SaveFileTag.BestCombo));
		}
	}

	void HandleEvent_TutorialManager_StatusUpdate()
	{
		if (_canSaveYet)
		{
			ES2.Save (TutorialManager.instance.GetTutorialStatus (), GetTagPath (Constants.SaveFileTag.TutorialStatus));
		}
	}

	//Event Handlers
	void HandleClick_Settings_DeleteSave()
	{
		DeleteSaveData();
	}


	//Loads everything in the save database. Should be done before many initializations take place.
	public void LoadAll()
	{
		// Any tag that is missing leaves its SaveBlob field at the default. Saves from before a
		// tag existed therefore load without errors.
		SaveBlob saveData = new SaveBlob ();

		//If there are no files to check, there is nothing to save or load!
		//In this case, initialize for the first time.
		if (!ES2.Exists (Default_Save_File))
		{
			// The save file is created on a first run by writing only the version tag. The file
			// then exists, and the next launch takes the load branch.
			ES2.Save (GameManager.Build_Version, GetTagPath(Constants.SaveFileTag.GameVersion));			
		}
		else
		{
			//Won't always exist, e.g. if version is older than when the game version was added
			if (DoesTagExist (Constants.SaveFileTag.GameVersion))
			{
				int version = ES2.Load<int>(GetTagPath(Constants.SaveFileTag.GameVersion));

				//Save/update the version
				if (version != GameManager.Build_Version)
				{
					ES2.Save (GameManager.Build_Version, GetTagPath (Constants.SaveFileTag.GameVersion));
				}
			}
			else //if it doesn't exist, this is a pre-version save and we overwrite that information
			{
				ES2.Save (GameManager.Build_Version, GetTagPath(Constants.SaveFileTag.GameVersion));
			}
					
			//BioBits
			if (DoesTagExist (Constants.SaveFileTag.BioBits))
			{
				saveData.totalBioBits = ES2.Load<int> (GetTagPath (Constants.SaveFileTag.BioBits));
			}

			//BioBits multiplier
			if (DoesTagExist (Constants.SaveFileTag.BioBitsMultiplier))
			{
				saveData.biobitsMultiplier = ES2.Load<bool> (GetTagPath (Constants.SaveFileTag.BioBitsMultiplier));
			}

			//Completed Runs
			if (DoesTagExist (Constants.SaveFileTag.CompletedRuns))
			{
				saveData.completedRuns = ES2.Load<int> (GetTagPath (Constants.SaveFileTag.CompletedRuns));
			}
			
			//Sound Enabled
			if (DoesTagExist (Constants.SaveFileTag.SoundEnabled))
			{
				saveData.isSoundEnabled = ES2.Load<bool> (GetTagPath(Constants.SaveFileTag.SoundEnabled));
			}

			//Music Enabled
			if (DoesTagExist (Constants.SaveFileTag.MusicEnabled))
			{
				saveData.isMusicEnabled = ES2.Load<bool> (GetTagPath(Constants.SaveFileTag.MusicEnabled));
			}
			
			//Beasts Unlocks
			if (DoesTagExist (Constants.SaveFileTag.BeastUnlocks))
			{
				saveData.beastUnlocks = ES2.LoadDictionary<int, bool> (GetTagPath (Constants.SaveFileTag.BeastUnlocks));
			}

			//Difficulty Completion
			if (DoesTagExist (Constants.SaveFileTag.DifficultyCompletion))
			{
				saveData.difficultyCompletion = ES2.LoadDictionary<int, int> (GetTagPath (Constants.SaveFileTag.DifficultyCompletion));
			}

			//Beasts High Scores
			if (DoesTagExist (Constants.SaveFileTag.BeastHighScores))
			{
				saveData.beastHighScores = ES2.LoadDictionary<int, int> (GetTagPath (Constants.SaveFileTag.BeastHighScores));
			}
			
			//Mutation Levels
			if (DoesTagExist (Constants.SaveFileTag.MutationLevels))
			{
				saveData.mutationLevels = ES2.LoadDictionary<int, int> (GetTagPath(Constants.SaveFileTag.MutationLevels));
			}

			//Serum inventory
			if (DoesTagExist (Constants.SaveFileTag.SerumInventory))
			{
				saveData.serumInventory = ES2.LoadDictionary<int, int> (GetTagPath (Constants.SaveFileTag.SerumInventory));
			}

			//Beast wins
			if (DoesTagExist (Constants.SaveFileTag.BeastWins))
			{
				saveData.beastWins = ES2.LoadDictionary<int, int> (GetTagPath (Constants.SaveFileTag.BeastWins));
			}

			//Enemies Killed
			if (DoesTagExist (Constants.SaveFileTag.EnemiesKilled))
			{
				saveData.enemiesKilled = ES2.LoadDictionary<int, int> (GetTagPath (Constants.SaveFileTag.EnemiesKilled));
			}
			
			//Best combo
			if (DoesTagExist (Constants.SaveFileTag.BestCombo))
			{
				saveData.bestCombos = ES2.LoadDictionary<int, int> (GetTagPath (Constants.SaveFileTag.BestCombo));
			}

			//Tutorial status
			if (DoesTagExist (Constants.SaveFileTag.TutorialStatus))
			{
				saveData.tutorialStatus = ES2.LoadDictionary<int, bool> (GetTagPath (Constants.SaveFileTag.TutorialStatus));
			}

			//Adss viewed
			if (DoesTagExist (Constants.SaveFileTag.AdsWatched))
			{
				saveData.adsWatched = ES2.Load<int> (GetTagPath (Constants.SaveFileTag.AdsWatched));
			}

			//Ad reset time
			if (DoesTagExist (Constants.SaveFileTag.AdResetTime))
			{
				saveData.adResetTime = ES2.Load<string>(GetTagPath (Constants.SaveFileTag.AdResetTime));
			}

			//Daily reward time
			if (DoesTagExist (Constants.SaveFileTag.DailyRewardTime))
			{
				saveData.dailyRewardTime = ES2.Load<string>(GetTagPath (Constants.SaveFileTag.DailyRewardTime));
			}
		}
				
		//Finalize by calling the self-defined event, passing all of the loaded save data
		//e.g. may say that now each element should load their own save info (based on type)
		if (onLoadSaveDataComplete != null)
		{
			// Every subscriber gets the same SaveBlob. On a first run it holds only the values
			// SaveBlob sets itself, because no tags were read.
			onLoadSaveDataComplete (saveData);
		}
		
		//When all loaded, allow saving.
		StartCoroutine (DelayedAllowSavingRoutine ());
	}

	//Gets called when each piece of data gets loaded
	public void LoadOk()
	{
		_loadOkCount += 1;
	}

	//Don't allow saving before the game has initially loaded all data
	IEnumerator DelayedAllowSavingRoutine()
	{
		// Saving stays off until every subscriber of onLoadSaveDataComplete has called LoadOk
		// once. With three subscribers, the loop waits until the count reaches 3. A subscriber
		// that never calls LoadOk keeps saving off for the whole session.
		while (_loadOkCount < onLoadSaveDataComplete.GetInvocationList ().Length)
		{
			// This waits one frame per check, so subscribers that finish on later frames are still
			// counted.
			yield return null;
		}
		
		_canSaveYet = true;

		if (onSavingNowOk != null)
		{
			onSavingNowOk ();
		}
	}

	//Either give a default file name or take one specified
	string GetFilePath(string fileName = Default_Save_File)
	{
		string filePath = fileName + "?encrypt=true&password=SAVE_FILE_PASSWORD";
		return filePath;
	}

	//Gets tagged save file path
	string GetTagPath(Constants.SaveFileTag saveTag, string fileName = Default_Save_File)
	{
		// The tag is the SaveFileTag's name string. Changing that string therefore orphans data
		// saved under the old one.
		return fileName + "?tag=" + saveTag + "&encrypt=true&password=SAVE_FILE_PASSWORD";
	}

	//Makes a copy of the save file for backup purposes
	public void SaveBackupFile(int version)
	{
		//Don't create backup files for fresh installs
		if (ES2.Exists (Default_Save_File))
		{
			// The encrypted bytes are copied unchanged, so a backup needs the same password to
			// read.
			byte[] contents = ES2.LoadRaw (Default_Save_File);
			ES2.SaveRaw (contents, GetBackupFileName(version));
		}
	}

	string GetBackupFileName(int version)
	{
		//Example file name: BioBeastsSave_1.bak
		return "BioBeastsSave_" + version + ".bak";
	}

	//This is a function for the settings screen. When you click "delete save data", it cannot
	//be undone, i.e. all of your bio bits are gone, etc.
	public void DeleteSaveData()
	{
		//Delete save file
		ES2.Delete (Default_Save_File);

		//Also delete unity billing data, because some junk files can get stuck, specifically
		//restore-transactions, which only exists if a purchase is pending. As it is just
		//a "stuck transaction", this is harmless to delete.
		string commonStore = Path.Combine (Path.Combine (Application.persistentDataPath, "Unity"), "UnityPurchasing");
		if (Directory.Exists (commonStore))
		{
			// The whole folder is removed, with everything the purchasing library stored under it.
			Directory.Delete (commonStore, recursive: true);
		}

		//Sadly, needed to reset a few things that slip under the radar, e.g. you may unlock
		//a beast, go back to the menu, and then unlock a mutation. This mutation will be unlocked,
		//but your beast unlock will not be cleared. It's cleared from appearing, but then if you
		//pick up that mutation, the beast unlock will re-save. Just need to be sure not 
		//to save when this happens, by restarting the game after deleting the save data.
		Application.Quit ();
	}

	bool DoesTagExist(Constants.SaveFileTag saveTag, string fileName = Default_Save_File)
	{
		return ES2.Exists (GetTagPath (saveTag, fileName));
	}
}
