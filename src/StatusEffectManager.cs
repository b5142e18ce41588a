using System.Collections.Generic;

using UnityEngine;

//Loads in and manages Status Effect icon prefabs and fonts
public class StatusEffectManager : MonoBehaviour
{
	//Additional game objects that compose the row of status icons
	public GameObject statusEffectBar;
	
	static StatusEffectManager _instance;
	public static StatusEffectManager instance { get { return _instance; } }

	Dictionary<Enemy.StatusEffect, GameObject> _iconLookup = new Dictionary<Enemy.StatusEffect, GameObject>();
	
	void Awake()
	{
		_instance = this;
	}

	public void PoolUpgradeEffects()
	{
		//Create a pool
		CreateEffectPool (Enemy.StatusEffect.Bomb, 1);
		CreateEffectPool (Enemy.StatusEffect.Fast, 1);
		CreateEffectPool (Enemy.StatusEffect.ExtraHp, 1);
		CreateEffectPool (Enemy.StatusEffect.HealthBot, 1);
		CreateEffectPool (Enemy.StatusEffect.Heavy, 1);
		CreateEffectPool (Enemy.StatusEffect.Lightweight, 1);
		CreateEffectPool (Enemy.StatusEffect.Treasure, 1);
		CreateEffectPool (Enemy.StatusEffect.Rocket, 1);
	}
	
	//Some status effects are merely environmental, and don't define an icon
	bool DoesStatusEffectHaveIcon(Enemy.StatusEffect effect)
	{
		// Suck is the only effect without an icon. Any other effect without an icon prefab
		// produces a missing-icon warning.
		return (effect != Enemy.StatusEffect.Suck);
	}
	
	public void CreateEffectPool(Enemy.StatusEffect statusEffect, int poolSize)
	{
		//Load in status effect prefab
		GameObject statusEffectPrefab = GetIconPrefabById (statusEffect);
		
		//Pool it
		ObjectPool.SetPoolSize (statusEffectPrefab, poolSize);
	}
	
	private GameObject GetIconPrefabById(Enemy.StatusEffect statusEffect)
	{
		//Cache the prefab, so that we don't have to re-load it with Resources.Load later
		GameObject statusEffectPrefab;
		// A failed load is cached as null too, so a missing prefab is looked for only once.
		if (!_iconLookup.TryGetValue (statusEffect, out statusEffectPrefab))
		{
			// The path is "StatusEffects/Icons/StatusEffectIcon" followed by the enum name, e.g.
			// StatusEffectIconBomb. Renaming an enum member breaks the load.
			statusEffectPrefab = Resources.Load<GameObject>("StatusEffects/Icons/StatusEffectIcon" + statusEffect);
			_iconLookup[statusEffect] = statusEffectPrefab;
		}
		return statusEffectPrefab;
	}
	
	public Sprite GetIconById(Enemy.StatusEffect statusEffect)
	{
		//For status effects that don't have icons (e.g. environment-related status effects)
		if (!DoesStatusEffectHaveIcon (statusEffect))
		{
			return null;
		}
		
		GameObject statusEffectPrefab = GetIconPrefabById (statusEffect);
		if (statusEffectPrefab == null)
		{
			Debug.LogWarning ("Status Effect icon missing: " + statusEffect);
			return null;
		}
		
		// The prefab must carry a StatusEffectIcon component; without one this throws.
		return statusEffectPrefab.GetComponent<StatusEffectIcon> ().icon;
	}
}
