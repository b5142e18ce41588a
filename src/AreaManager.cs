/*
 * Defines the game's areas as literal data and keeps them in a lookup keyed by area id, reached
 * through a static instance set in Awake. BuildAreas must run before GetAreaById or
 * RandomizeOneEnemyPerArea, because only BuildAreas fills the lookup. Each area's enemy types and
 * weights drive LoadAreaAssets, which sizes one enemy pool per type from the area's largest burst.
 * LoadStandardAssets pools the enemies, effects and weapons that do not depend on the area.
 * RandomizeOneEnemyPerArea rewrites one enemy slot of each area in place, so calling it before
 * LoadAreaAssets changes which pools are built.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AreaManager : MonoBehaviour
{

	/// <summary>
	/// Shared display name of the tutorial area and all three BeastBin variants built in
	/// BuildAreas.
	/// </summary>
	public const string First_Area_Name = "Containment";

	/// <summary>
	/// Null until the end of BuildAreas. It holds the same Area objects that
	/// RandomizeOneEnemyPerArea later edits, so those edits show up in every later lookup.
	/// </summary>
	private Dictionary<Area.AreaId, Area> _areaLookup;

	/// <summary>
	/// Assigned in Awake; if more than one AreaManager wakes, the last one replaces the others.
	/// </summary>
	private static AreaManager _instance;
	public static AreaManager instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Returns null for an id with no area, such as Area.AreaId.None, which Roof2All lists as its
	/// next area. The lookup must already have been built by BuildAreas.
	/// </summary>
	public Area GetAreaById(Area.AreaId areaId)
	{
		Area area;
		return _areaLookup.TryGetValue(areaId, out area) ? area : null;
	}



	//
	// Get Started
	//


	private void Awake()
	{
		// Sets the static accessor when the component wakes, before any Start method runs, so
		// other components can reach it from their Start.
		_instance = this;
	}

	/// <summary>
	/// Pools one Health enemy on every difficulty. On any difficulty other than Normal it also
	/// pools the upgrade status effects, one Bomb enemy and one TrackingMissile enemy weapon. Every
	/// pool size here is fixed at 1, independent of the area.
	/// </summary>
	public void LoadStandardAssets()
	{
		// Load Enemies
		EnemyManager.instance.CreateEnemyPool(EnemyManager.EnemyType.Health, 1);

		// Load Upgrades
		if (GameManager.instance.currentDifficulty != Constants.Difficulty.Normal)
		{
			StatusEffectManager.instance.PoolUpgradeEffects();

			EnemyManager.instance.CreateEnemyPool(EnemyManager.EnemyType.Bomb, 1);

			WeaponManager.instance.CreateEnemyWeaponPool(WeaponManager.EnemyWeaponType.TrackingMissile, 1);
		}

	}

	/// <summary>
	/// Creates the particle and enemy pools an area needs. Hearts and PowerReady particles are
	/// pooled on every call, TreasureExplosion only off Normal difficulty, and a debug test enemy
	/// only when one is set. The area's own enemies then get pools sized from their share of the
	/// total weight.
	/// </summary>
	public void LoadAreaAssets(Area area)
	{
		// Particles

		ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.Hearts, 1);
		ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.PowerReady, 1);

		if (GameManager.instance.currentDifficulty != Constants.Difficulty.Normal)
		{
			ParticleManager.instance.CreateParticlePool(ParticleManager.ParticleType.TreasureExplosion, 1);
		}

		// Test Enemy

		if (EpicDebug.Test_Enemy != null )
		{
			// Test_Enemy is nullable, so .Value is read only after the null check above.
			EnemyManager.instance.CreateEnemyPool(EpicDebug.Test_Enemy.Value, 1);
		}

		// Enemies

		int maxBurstSize = area.maxBurstSize;
		// Sum of the integer weights, held as a float so the division below keeps fractions. With
		// integer division, every weight smaller than the total would come out as 0.
		float totalWeight = area.spawnWeights.Sum();

		// Indexes spawnWeights with the same i, so an area's weight list must be at least as long
		// as its enemy list.
		for (int i = 0; i < area.enemyTypes.Count; i++)
		{
			float weight = area.spawnWeights[i] / totalWeight;
			// Pool size is half the largest burst times the type's weight share, rounded up and at
			// least 1. For BeastBinHard, max burst is 9 and weights 100 and 40 sum to 140. Guard
			// gets ceil(0.5*9*100/140) = ceil(3.21) = 4, and Stutter gets ceil(0.5*9*40/140) =
			// ceil(1.29) = 2.
			int poolSize = Mathf.Max(1, Mathf.CeilToInt( 0.5f * maxBurstSize * weight) );

			// Reads the area's types as they are at call time, so a type swapped in by
			// RandomizeOneEnemyPerArea gets a pool sized from its new random weight.
			EnemyManager.instance.CreateEnemyPool(area.enemyTypes[i], poolSize);
		}
	}
	
	/// <summary>
	/// Swaps one enemy type in every area except the tutorial and Roof2All for a type that area
	/// does not yet list, and gives it a fresh weight. It edits the Area objects in place, so it
	/// needs BuildAreas first and affects pools only if it runs before LoadAreaAssets.
	/// </summary>
	public void RandomizeOneEnemyPerArea()
	{
		foreach (Area area in _areaLookup.Values)
		{
			// Tutorial, whose weights are all 0, and Roof2All, whose only enemy is FinalBoss, keep
			// their lists exactly as built.
			if (area.areaId == Area.AreaId.Tutorial || area.areaId == Area.AreaId.Roof2All)
				continue;

			EnemyManager.EnemyType newEnemy;

			// Redraws until the pick is not already in the area's list, so the swap never leaves
			// one type listed twice.
			do
			{
				List<EnemyManager.EnemyType> unspawnableEnemies = new List<EnemyManager.EnemyType>()
                {
                    EnemyManager.EnemyType.Guard
                };
				// Draws from EnemyManager's spawnableEnemies, passing the Guard-only list above as
				// the argument.
				newEnemy = EnemyManager.instance.spawnableEnemies.GetRandomElementOfList(unspawnableEnemies);

			} while (area.enemyTypes.Contains(newEnemy));

			// EpicRandom.Range includes its upper bound, so any slot can be swapped.
			int oldIndex = EpicRandom.Range(0, area.enemyTypes.Count - 1);

			// Writes the same index in both lists, keeping each type paired with its weight. In
			// BeastBinEasy, which has one entry, the index call is Range(0, 0), so its only Guard
			// slot is the one replaced.
			area.enemyTypes[oldIndex] = newEnemy;
			// The new weight comes from EpicRandom.Range(30, 100), the same scale as the 100 that
			// most areas give their leading type.
			area.spawnWeights[oldIndex] = EpicRandom.Range(30, 100);
		}
	}

	/// <summary>
	/// Builds every area as literal data, then verifies each one and indexes it by areaId. The
	/// nextPossibleAreaIds lists chain areas into routes. The Easy route runs Tutorial,
	/// BeastBinEasy, Dorms1Easy, Dorms2Easy, Garden1Easy, Garden2Easy, Reactor1Easy, Reactor2Easy,
	/// Roof1Easy and Roof2All, which lists None.
	/// </summary>
	public void BuildAreas()
	{
		// Build Areas

		List<Area> areas = new List<Area>();
		// Reassigned for each literal; every assignment makes a new Area, so areas already added
		// are not altered.
		Area area;

		// Tutorial

		area = new Area()
		{
			name = First_Area_Name,
			areaId = Area.AreaId.Tutorial,
			mapId = MapManager.MapId.BeastBin,
			excludeFromHub = false,
			enemyTypes = new List<EnemyManager.EnemyType>() {
                EnemyManager.EnemyType.Scientist,
				EnemyManager.EnemyType.TutorialUL,
				EnemyManager.EnemyType.TutorialLL,
				EnemyManager.EnemyType.TutorialLR,
				EnemyManager.EnemyType.TutorialUR,
				EnemyManager.EnemyType.TutorialDestroyed
			},
			spawnWeights = new List<int>()
			{
				0, 0, 0, 0, 0, 0
			},
			minBurstSize = 0,
			maxBurstSize = 0,
			minBurstDelay = 0,
			maxBurstDelay = 0,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.BeastBinEasy,
				Area.AreaId.BeastBinHard,
				Area.AreaId.BeastBinInsane
			}
		};

		// Tutorial has zero weights and zero burst sizes, and branches to all three BeastBin
		// difficulties. It is the only area here that sets excludeFromHub.
		areas.Add(area);

		// BeastBin Easy

		area = new Area()
		{
			name = First_Area_Name,
			areaId = Area.AreaId.BeastBinEasy,
			mapId = MapManager.MapId.BeastBin,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard },
			spawnWeights = new List<int>() { 100 },
			minBurstSize = 5,
			maxBurstSize = 10,
			minBurstDelay = 0.5f,
			maxBurstDelay = 1.0f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Dorms1Easy
			}
		};
		// BeastBinEasy's single Guard at weight 100 gets a pool of ceil(0.5*10*1) = 5.
		areas.Add(area);
			

		// BeastBin Hard

		area = new Area()
		{
			name = First_Area_Name,
			areaId = Area.AreaId.BeastBinHard,
			mapId = MapManager.MapId.BeastBin,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Stutter },
			spawnWeights = new List<int>() { 100, 40 },
			minBurstSize = 6,
			maxBurstSize = 9,
			minBurstDelay = 1.25f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Dorms1Hard,
				Area.AreaId.Foundry1Hard
			}
		};
		areas.Add(area);


		// BeastBin Ultra

		area = new Area()
		{
			name = First_Area_Name,
			areaId = Area.AreaId.BeastBinInsane,
			mapId = MapManager.MapId.BeastBin,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Monkakazi, EnemyManager.EnemyType.Heavy },
			spawnWeights = new List<int>() { 100, 40, 40 },
			minBurstSize = 7,
			maxBurstSize = 10,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Dorms1Hard,
				Area.AreaId.Foundry1Hard
			}
		};
		// The Insane variant leads to the same two areas as the Hard one, Dorms1Hard and
		// Foundry1Hard.
		areas.Add(area);




		// Dorms 1 Easy

		area = new Area()
		{
			name = "Robo-Dorms 1",
			areaId = Area.AreaId.Dorms1Easy,
			mapId = MapManager.MapId.Dorms,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Heavy },
			spawnWeights = new List<int>() { 100, 20 },
			minBurstSize = 6,
			maxBurstSize = 9,
			minBurstDelay = 1.5f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Dorms2Easy
			}
		};

		areas.Add(area);
			

		// Dorms 2 Easy

		area = new Area()
		{
			name = "Robo-Dorms 2",
			areaId = Area.AreaId.Dorms2Easy,
			mapId = MapManager.MapId.Dorms,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.Stutter },
			spawnWeights = new List<int>() { 100, 35, 35 },
			minBurstSize = 6,
			maxBurstSize = 9,
			minBurstDelay = 1.25f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Garden1Easy
			}
		};

		areas.Add(area);

			

		// Dorms 1 Hard

		area = new Area()
		{
			name = "Robo-Dorms 1",
			areaId = Area.AreaId.Dorms1Hard,
			mapId = MapManager.MapId.Dorms,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.Stutter },
			spawnWeights = new List<int>() { 100, 50, 50 },
			minBurstSize = 7,
			maxBurstSize = 11,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Dorms2Hard
			}
		};

		areas.Add(area);
			

		// Dorms 2 Hard

		area = new Area()
		{
			name = "Robo-Dorms 2",
			areaId = Area.AreaId.Dorms2Hard,
			mapId = MapManager.MapId.Dorms,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.Stutter, EnemyManager.EnemyType.DropIn },
			spawnWeights = new List<int>() { 100, 40, 40, 40 },
			minBurstSize = 7,
			maxBurstSize = 12,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Garden1Hard,
				Area.AreaId.Hive1Hard,
				Area.AreaId.Crates1Hard
			}
		};

		// Dorms2Hard and, below, Foundry2Hard both branch to Garden1Hard, Hive1Hard and
		// Crates1Hard.
		areas.Add(area);
			

		// Foundry 1 Hard

		area = new Area()
		{
			name = "Foundry 1",
			areaId = Area.AreaId.Foundry1Hard,
			mapId = MapManager.MapId.Foundry,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Chopper, EnemyManager.EnemyType.Teleport },
			spawnWeights = new List<int>() {  100, 30, 50, 25 },
			minBurstSize = 8,
			maxBurstSize = 12,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Foundry2Hard
			}
		};

		areas.Add(area);
			

		// Foundry 2 Hard

		area = new Area()
		{
			name = "Foundry 2",
			areaId = Area.AreaId.Foundry2Hard,
			mapId = MapManager.MapId.Foundry,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Teleport, EnemyManager.EnemyType.MissileShuttle },
			spawnWeights = new List<int>() { 100, 50, 25, 25 },
			minBurstSize = 8,
			maxBurstSize = 12,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Garden1Hard,
				Area.AreaId.Hive1Hard,
				Area.AreaId.Crates1Hard
			}
		};

		areas.Add(area);


		// Garden 1 Easy

		area = new Area()
		{
			name = "Garden 1",
			areaId = Area.AreaId.Garden1Easy,
			mapId = MapManager.MapId.Garden,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.DropIn },
			spawnWeights = new List<int>() { 100, 75, 75 },
			minBurstSize = 7,
			maxBurstSize = 10,
			minBurstDelay = 1.25f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Garden2Easy
			}
		};

		areas.Add(area);


		// Garden 2 Easy

		area = new Area()
		{
			name = "Garden 2",
			areaId = Area.AreaId.Garden2Easy,
			mapId = MapManager.MapId.Garden,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Spawn },
			spawnWeights = new List<int>() { 100, 90, 90, 50 },
			minBurstSize = 7,
			maxBurstSize = 10,
			minBurstDelay = 1.25f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Reactor1Easy
			}
		};

		areas.Add(area);

		// Garden 1 Hard

		area = new Area()
		{
			name = "Garden 1",
			areaId = Area.AreaId.Garden1Hard,
			mapId = MapManager.MapId.Garden,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Monkakazi },
			spawnWeights = new List<int>() { 75, 75, 100 },
			minBurstSize = 8,
			maxBurstSize = 13,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Garden2Hard
			}
		};

		areas.Add(area);


		// Garden 2 Hard

		area = new Area()
		{
			name = "Garden 2",
			areaId = Area.AreaId.Garden2Hard,
			mapId = MapManager.MapId.Garden,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Monkakazi, EnemyManager.EnemyType.Spawn },
			spawnWeights = new List<int>() { 90, 90, 75, 50 },
			minBurstSize = 8,
			maxBurstSize = 13,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Reactor1Hard,
				Area.AreaId.Command1Hard
			}
		};

		// Garden2Hard, Hive2Hard and Crates2Hard all lead on to Reactor1Hard or Command1Hard.
		areas.Add(area);


		// Hive 1 Hard

		area = new Area()
		{
			name = "Hive 1",
			areaId = Area.AreaId.Hive1Hard,
			mapId = MapManager.MapId.Hive,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Hatchling, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Heavy },
			spawnWeights = new List<int>() { 200, 50, 50 },
			minBurstSize = 9,
			maxBurstSize = 14,
			minBurstDelay = 0.75f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Hive2Hard
			}
		};
		// For Hive1Hard, max burst is 14 and weights 200, 50 and 50 sum to 300. Hatchling gets
		// ceil(7*200/300) = ceil(4.67) = 5, and DropIn and Heavy get ceil(1.17) = 2 each.
		areas.Add(area);


		// Hive 2 Hard

		area = new Area()
		{
			name = "Hive 2",
			areaId = Area.AreaId.Hive2Hard,
			mapId = MapManager.MapId.Hive,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Hatchling, EnemyManager.EnemyType.Spawn, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.DropIn },
			spawnWeights = new List<int>() { 200, 70, 50, 50 },
			minBurstSize = 9,
			maxBurstSize = 15,
			minBurstDelay = 0.75f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Reactor1Hard,
				Area.AreaId.Command1Hard
			}
		};
		areas.Add(area);


		// Crates 1 Hard

		area = new Area()
		{
			name = "Storage 1",
			areaId = Area.AreaId.Crates1Hard,
			mapId = MapManager.MapId.Crates,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Lance, EnemyManager.EnemyType.Spawn },
			spawnWeights = new List<int>() { 100, 100, 50 },
			minBurstSize = 8,
			maxBurstSize = 13,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Crates2Hard
			}
		};

		areas.Add(area);


		// Crates 2 Hard

		area = new Area()
		{
			name = "Storage 2",
			areaId = Area.AreaId.Crates2Hard,
			mapId = MapManager.MapId.Crates,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Lance, EnemyManager.EnemyType.Spawn, EnemyManager.EnemyType.DropInProjectile },
			spawnWeights = new List<int>() { 100, 100, 75, 50 },
			minBurstSize = 9,
			maxBurstSize = 15,
			minBurstDelay = 0.75f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Reactor1Hard,
				Area.AreaId.Command1Hard
			}
		};

		areas.Add(area);


		// Reactor 1 Easy

		area = new Area()
		{
			name = "Reactor 1",
			areaId = Area.AreaId.Reactor1Easy,
			mapId = MapManager.MapId.Reactor,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Chopper, EnemyManager.EnemyType.Heavy},
			spawnWeights = new List<int>(){ 100, 50, 35 },
			minBurstSize = 7,
			maxBurstSize = 10,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Reactor2Easy
			}
		};

		areas.Add(area);


		// Reactor 2 Easy

		area = new Area()
		{
			name = "Reactor 2",
			areaId = Area.AreaId.Reactor2Easy,
			mapId = MapManager.MapId.Reactor,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Chopper, EnemyManager.EnemyType.Reanimator, EnemyManager.EnemyType.Heavy},
			spawnWeights = new List<int>() { 100, 75, 50, 50 },
			minBurstSize = 9,
			maxBurstSize = 12,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Roof1Easy
			}
		};

		areas.Add(area);


		// Reactor 1 Hard

		area = new Area()
		{
			name = "Reactor 1",
			areaId = Area.AreaId.Reactor1Hard,
			mapId = MapManager.MapId.Reactor,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Chopper, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.Reanimator},
			spawnWeights = new List<int>() { 100, 50, 35 },
			minBurstSize = 7,
			maxBurstSize = 10,
			minBurstDelay = 0.75f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Reactor2Hard
			}
		};

		areas.Add(area);


		// Reactor 2 Hard

		area = new Area()
		{
			name = "Reactor 2",
			areaId = Area.AreaId.Reactor2Hard,
			mapId = MapManager.MapId.Reactor,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Chopper, EnemyManager.EnemyType.Reanimator, EnemyManager.EnemyType.Manta },
			spawnWeights = new List<int>() { 100, 75, 50, 50 },
			minBurstSize = 9,
			maxBurstSize = 12,
			minBurstDelay = 1.25f,
			maxBurstDelay = 2.25f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Roof1Hard
			}
		};

		areas.Add(area);



		// Command 1 Hard

		area = new Area()
		{
			name = "Bridge 1",
			areaId = Area.AreaId.Command1Hard,
			mapId = MapManager.MapId.Command,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Lance, EnemyManager.EnemyType.Teleport, EnemyManager.EnemyType.Manta},
			spawnWeights = new List<int>() { 70, 100, 20 },
			minBurstSize = 9,
			maxBurstSize = 15,
			minBurstDelay = 1.25f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Command2Hard
			}
		};

		areas.Add(area);
			

		// Command 2 Hard

		area = new Area()
		{
			name = "Bridge 2",
			areaId = Area.AreaId.Command2Hard,
			mapId = MapManager.MapId.Command,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Lance, EnemyManager.EnemyType.Teleport, EnemyManager.EnemyType.Manta, EnemyManager.EnemyType.Projectile },
			spawnWeights = new List<int>() { 100, 100, 25, 25 },
			minBurstSize = 9,
			maxBurstSize = 15,
			minBurstDelay = 1f,
			maxBurstDelay = 2f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Roof1Hard
			}
		};

		// Reactor2Hard and Command2Hard both end at Roof1Hard.
		areas.Add(area);
			

		// Roof 1 Easy

		area = new Area()
		{
			name = "Ascension",
			areaId = Area.AreaId.Roof1Easy,
			mapId = MapManager.MapId.Roof,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Guard, EnemyManager.EnemyType.Stutter, EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.Projectile },
			spawnWeights = new List<int>() { 70, 90, 100, 40 },
			minBurstSize = 9,
			maxBurstSize = 13,
			minBurstDelay = 0.75f,
			maxBurstDelay = 1.8f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Roof2All
			}
		};

		areas.Add(area);

			

		// Roof 1 Hard

		area = new Area()
		{
			name = "Ascension",
			areaId = Area.AreaId.Roof1Hard,
			mapId = MapManager.MapId.Roof,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.Heavy, EnemyManager.EnemyType.DropIn, EnemyManager.EnemyType.Projectile, EnemyManager.EnemyType.Bomber},
			spawnWeights = new List<int>() { 70, 100, 60, 50 },
			minBurstSize = 9,
			maxBurstSize = 14,
			minBurstDelay = 0.7f,
			maxBurstDelay = 1.75f,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.Roof2All
			}
		};

		// Both Roof1 variants lead to Roof2All, where the Easy and Hard routes meet.
		areas.Add(area);


		// Roof 2

		area = new Area()
		{
			name = "Liberation",
			areaId = Area.AreaId.Roof2All,
			mapId = MapManager.MapId.Roof,
			enemyTypes = new List<EnemyManager.EnemyType>() { EnemyManager.EnemyType.FinalBoss },
			spawnWeights = new List<int>() { 100 },
			minBurstSize = 1,
			maxBurstSize = 1,
			minBurstDelay = 0,
			maxBurstDelay = 0,
			nextPossibleAreaIds = new List<Area.AreaId>()
			{
				Area.AreaId.None
			}
		};

		// Roof2All pools a single FinalBoss, ceil(0.5*1*1) = 1. Its next id, None, has no area in
		// the lookup.
		areas.Add(area);



		// Add To Lookup

		Dictionary<Area.AreaId, Area> tempDictionary = new Dictionary<Area.AreaId, Area>();

		// Areas are checked and keyed in list order, so when an areaId repeats, the first area
		// added is the one kept.
		foreach (Area addArea in areas)
		{
			// VerifyData runs on every area, including one that is then rejected as a duplicate.
			addArea.VerifyData();

			if (tempDictionary.ContainsKey(addArea.areaId) == false)
			{
				tempDictionary[addArea.areaId] = addArea;
			}
			else
			{
				// A duplicate is logged and dropped rather than thrown, so building continues with
				// the remaining areas.
				Debug.LogError("Duplicate areaId found: " + addArea.areaId);
			}
		}

		// Assigned only after every area is processed, so GetAreaById never sees a half-filled
		// dictionary. A second call builds new Area objects, dropping any earlier
		// RandomizeOneEnemyPerArea edits.
		_areaLookup = tempDictionary;
	}
}
