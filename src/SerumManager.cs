using System.Collections.Generic;

using UnityEngine;

//Various serums, e.g. reroll, heal, strength, etc.
public class SerumManager : MonoBehaviour
{
	/// <summary>
	/// Raised once the serum inventory has been applied from the save.
	/// </summary>
	public delegate void LoadEvent();
	public static LoadEvent onSerumLoadComplete;

	static SerumManager _instance;
	public static SerumManager instance { get { return _instance; } }

	//Serum map keyed by id (for fast lookup).
	Dictionary<int, Serum> _serumLookup = new Dictionary<int, Serum>();
	
	void Awake()
	{
		_instance = this;

		SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;

		WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
	}
	
	public void InitializeAllSerums()
	{
		List<Serum> unsortedSerums = new List<Serum>
		{
			new SerumHeal(),
			new SerumStrength(),
			new SerumReroll()
		};
		
		_serumLookup = CreateSerumLookup (unsortedSerums);
	}

	public Dictionary<int, Serum> GetAllSerums()
	{
		return _serumLookup;
	}

	public Serum GetSerumById(Serum.SerumId serumId)
	{
		return _serumLookup[(int)serumId];
	}

	//A bunch of mostly wasted effort for type safety via Serum ids.
	private Dictionary<int, Serum> CreateSerumLookup(List<Serum> unsortedSerums)
	{
		Dictionary<int, Serum> serumLookup = new Dictionary<int, Serum>();
		//Sort them into a lookup
		for (int i = 0; i < unsortedSerums.Count; i++)
		{
			Serum serum = unsortedSerums [i];
			// Assigning by index lets a duplicate id replace the earlier serum instead of
			// throwing.
			serumLookup [(int)serum.serumId] = serum;
		}
		
		PrintMissingSerums (serumLookup);
		
		return serumLookup;
	}

	private void PrintMissingSerums(Dictionary<int, Serum> serums)
	{
		//Check for missing serum ids
		System.Array serumIds = System.Enum.GetValues (typeof(Serum.SerumId));
		for (int j = 0; j < serumIds.Length; j++)
		{
			object currentSerumId = serumIds.GetValue (j);
			if ((Serum.SerumId)currentSerumId == Serum.SerumId.Empty)
			{
				continue; //Don't worry about empty ids
			}
			
			//Look up this key
			try
			{
				// Reading the key throws KeyNotFoundException for an id with no serum. The
				// self-assignment only exists to trigger that check.
				serums[(int)currentSerumId] = serums[(int)currentSerumId];
			}
			catch (KeyNotFoundException)
			{
				Debug.LogWarning ("WARNING: Possible missing Serum definition for '" + currentSerumId + "'");
			}
		}
	}

	public Dictionary<int, int> GetSerumInventoryDict()
	{
		Dictionary<int, int> serumInventory = new Dictionary<int, int> ();
		foreach (Serum serum in GetAllSerums().Values)
		{
			// Add throws on a duplicate key. This cannot happen here, because the lookup's keys
			// are unique.
			serumInventory.Add ((int)serum.serumId, serum.inventoryCount);
		}

		return serumInventory;
	}
	
	//If the player dies or wins, serums can be used again for the next battle.
	void ResetSerumUsage()
	{
		foreach (Serum serum in GetAllSerums().Values)
		{
			serum.wasUsedThisWave = false;
		}
	}
		
	void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
	{
		// This assumes serumInventory is never null, even when no tag was loaded.
		foreach (int serumId in saveBlob.serumInventory.Keys)
		{
			// This throws KeyNotFoundException if the save holds an id that no serum defines.
			// InitializeAllSerums must run before the load event.
			GetSerumById((Serum.SerumId)serumId).inventoryCount = saveBlob.serumInventory[serumId];
		}

		if (onSerumLoadComplete != null)
		{
			onSerumLoadComplete ();
		}

		// This must run after the inventory is applied, so that SaveManager does not allow saving
		// too early.
		SaveManager.instance.LoadOk ();
	}

	void HandleEvent_WaveManager_LastEnemyKilled()
	{
		ResetSerumUsage ();
	}
}
