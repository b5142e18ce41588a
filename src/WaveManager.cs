using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class WaveManager : MonoBehaviour {
    //Events
    public delegate void WaveEvent(int wave);
    public static WaveEvent onWaveStart;
    public static WaveEvent onTutorialStart;

    public delegate void EnemyEvent();
    public static EnemyEvent onLastEnemyKilled;

    public delegate void WaveProgressEvent(int deadEnemies, int totalEnemies);
    public static WaveProgressEvent onWaveProgressChange;

    public delegate void TutorialProgressEvent(int deadEnemies);
    public static TutorialProgressEvent onTutorialProgressChange;
    //End Events

    private IEnumerator _enemySpawnRoutine;

    //Key: the enemy type, value: true if the enemy has not been seen yet in this run
    private Dictionary<EnemyManager.EnemyType, bool> _firstEnemyTracker;

    public const int Max_Waves_Per_Run = 9;
    public const int Tutorial_Wave = 0;
    public const int First_Wave = 1;
    public const int Final_Boss_Wave = 9;

    private static WaveManager _instance;
    public static WaveManager instance {
        get {
            return _instance;
        }
    }

    private Area _previousArea;
    private Area _currentArea;
    private Area _nextArea;

    private int _currentWave;
    private int _enemiesToSpawnThisWave;
    private bool _isWaveOver;

    private int _currentSpawnedEnemies;
    private int _currentDeadEnemies;
    private int _manuallySpawnedEnemyCount;
    private int _autoSpawnedEnemyCount;
    private int _enemiesLeftThisBurst;
    private float _currentBurstDelay;
    private float _currentBurstSize;
    private float _preSpawnDelayIncrease;
    private float _postSpawnDelayIncrease;

    //Key is Enemy Type, Value is current active enemies
    private Dictionary<EnemyManager.EnemyType, int> _currentEnemyCount;

    private int _healthBotsLeftThisWave;
    private int _spawnsTilHealthEnemy;

    private bool _hasSkippedWaveThisRun;
    private bool _skipThisWave;

    private GameObject _enemyTutorialUL;
    private GameObject _enemyTutorialUR;
    private GameObject _enemyTutorialLL;
    private GameObject _enemyTutorialLR;
    private GameObject _enemyTutorialDestroyed;

    private GameObject _enemyScientistUL;
    private GameObject _enemyScientistUR;
    private GameObject _enemyScientistLL;
    private GameObject _enemyScientistLR;

    public int enemiesToSpawnThisWave {
        get {
            int enemyCount = _enemiesToSpawnThisWave;

            // Overrides apply only to waves 1 to 8, so the tutorial and the final boss wave always
            // keep their own counts. Every caller that sizes the wave reads through this getter,
            // so the override also changes burst, health bot and progress math.
            if (EpicDebug.Wave_One_Unit_Count_Override > 0 && currentWave == First_Wave) {
                enemyCount = EpicDebug.Wave_One_Unit_Count_Override;
            } else if (EpicDebug.All_Waves_Unit_Count_Override > 0 && currentWave >= First_Wave && currentWave < Final_Boss_Wave) {
                enemyCount = EpicDebug.All_Waves_Unit_Count_Override;
            }

            return enemyCount;
        }
        set { _enemiesToSpawnThisWave = value; }
    }

    public int healthBotsLeftThisWave {
        get { return _healthBotsLeftThisWave; }
        set { _healthBotsLeftThisWave = value; }
    }

    private float currentSpawnDelay {
        get {
            float delay = 0.6f;

            //Should be slower on the first wave in easy difficulty
            if (currentWave == First_Wave && GameManager.instance.currentDifficulty == Constants.Difficulty.Normal && _currentSpawnedEnemies < enemiesToSpawnThisWave * 0.8f) {
                delay = 0.7f;

                // The divisor is 75% of the wave, so this fraction reaches 1.0 at 75% spawned and
                // about 1.07 at the 80% cutoff. With 40 enemies: 0 spawned gives 0, 15 spawned
                // gives 0.5, 30 spawned gives 1.0.
                float percentOfEnemiesToSpawn = _currentSpawnedEnemies / (enemiesToSpawnThisWave * 0.75f);

                //This will make the delay trend between 1.4 (for 70%) and 0.7 (for 100%), rather than 0.7 to 0
                delay = 2 * delay - delay * percentOfEnemiesToSpawn;
            }
            
            delay = EpicRandom.Range(delay * 0.75f, delay * 1.25f);
            // Mathf.Clamp returns a new value and the result is discarded here, so this line
            // leaves delay unchanged; the returned delay stays at 75% to 125% of the base value.
            Mathf.Clamp(delay, 0.2f, 2f);

            return delay;
        }
    }

    public int currentWave {
        get { return _currentWave; }
        private set { _currentWave = value; }
    }

    public Area previousArea {
        get { return _previousArea; }
        private set { _previousArea = value; }
    }

    public Area currentArea {
        get { return _currentArea; }
        private set { _currentArea = value; }
    }

    public Area nextArea {
        get { return _nextArea; }
        private set { _nextArea = value; }
    }

    public bool isFinalWave {
        get { return currentWave == Final_Boss_Wave; }
    }

    public bool isTutorialWave {
        get { return currentWave == Tutorial_Wave; }
    }

    //Always bring the player to Tutorial Area
    public Area tutorialArea {
        get { return AreaManager.instance.GetAreaById(Area.AreaId.Tutorial); }
    }

    //Choose which of the 3 area types to bring the player to first
    public Area firstArea {
        get {
            if (GameManager.instance.currentDifficulty == Constants.Difficulty.Normal) {
                return AreaManager.instance.GetAreaById(Area.AreaId.BeastBinEasy);
            }

            if (GameManager.instance.currentDifficulty == Constants.Difficulty.Hard) {
                return AreaManager.instance.GetAreaById(Area.AreaId.BeastBinHard);
            }

            return AreaManager.instance.GetAreaById(Area.AreaId.BeastBinInsane);
        }
    }

    //Returns how many enemies have died this wave. Sets how many are left per wave, raises an event on HUD for display
    public int currentDeadEnemies {
        get { return _currentDeadEnemies; }
        private set {
            int oldValue = _currentDeadEnemies;
            _currentDeadEnemies = value;

            //Handle tutorial via special code and not event so we can use custom indicators
            if (isTutorialWave) {
                // Popups fire only on a real change, so the reset to 0 on a new wave does not
                // rebuild them.
                if (onTutorialProgressChange != null && oldValue != value) {
                    //Destroy any existing popups for Tutorial
                    if (value == 2) {
                        PopupUIManager.instance.DestroyPopups();
                    }

                    //Create our last popup here, which will be destroyed when the breakout is over
                    if (value == 4) {
                        PopupParams popupParams = new PopupParams();
                        popupParams.popupType = PopupParams.PopupType.TextYellow;
                        popupParams.msg = "Use Your Beast Power!";
                        popupParams.startDelay = 0.75f;
                        popupParams.durationSeconds = 100;

                        popupParams.percentOfScreenHeight = 0.03f;
                        popupParams.percentOfScreenWidth = 0.85f;
                        popupParams.worldPosition = new Vector3(0, -1.6f, 0);

                        PopupUIManager.instance.CreatePopup(popupParams);
                    }

                    onTutorialProgressChange(value);
                }
            } else {
                if (onWaveProgressChange != null) {
                    // The total includes manually spawned enemies, matching the end-of-wave test
                    // in AreAllEnemiesDead.
                    onWaveProgressChange(value, enemiesToSpawnThisWave + _manuallySpawnedEnemyCount);
                }
            }
        }
    }

    //Increase the count of an enemy type by 1. If that enemy type is not there yet, add it with a value of 1
    private void IncreaseEnemyCount(EnemyManager.EnemyType enemyType) {
        if (_currentEnemyCount.ContainsKey(enemyType)) {
            _currentEnemyCount[enemyType] += 1;
        } else {
            _currentEnemyCount.Add(enemyType, 1);
        }
    }

    //Decrease the count of an enemy type by 1. If that enemy type is not there yet, add it with a value of 0
    private void DecreaseEnemyCount(EnemyManager.EnemyType enemyType) {
        if (_currentEnemyCount.ContainsKey(enemyType)) {
            _currentEnemyCount[enemyType] -= 1;
        } else {
            //The enemy type has not been used yet
            _currentEnemyCount.Add(enemyType, 0);
        }
    }

    //Return the number of enemies of this enemy type that are active on the map. 
    private int GetEnemyCount(EnemyManager.EnemyType enemyType) {
        // This getter also inserts a missing type, so the dictionary grows as a side effect of cap
        // checks.
        if (_currentEnemyCount.ContainsKey(enemyType)) {
            return _currentEnemyCount[enemyType];
        } else {
            //The enemy type has not been used yet
            _currentEnemyCount.Add(enemyType, 0);
            return 0;
        }
    }

    private int GetMinSpawnsThisWave() {
        List<int> minSpawnsPerWave = new List<int>() {
            0,
            35,
            40,
            45,
            50,
            55,
            60,
            65,
            70,
            1
        };

        // The list is indexed by wave number, 0 to 9, so it must stay exactly Final_Boss_Wave + 1
        // entries long. A wave outside that range throws. Index 0 is the tutorial and index 9 is
        // the single boss.
        return minSpawnsPerWave[currentWave];
    }

    private int GetMaxSpawnsThisWave() {
        List<int> maxSpawnsPerWave = new List<int>() {
            0,
            40,
            50,
            55,
            60,
            65,
            75,
            85,
            90,
            1
        };

        // This list pairs index for index with the minimum list; each entry must be at least the
        // matching minimum. EpicRandom.Range draws between the two.
        return maxSpawnsPerWave[currentWave];
    }

    void Awake() {
        _instance = this;

        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        LoadingDoorsUIManager.onLoad_BeastSelect += HandleLoad_BeastSelect;

        Beast.onDeath += HandleEvent_Beast_Death;
        Enemy.onDeath += HandleEvent_Enemy_Death;

        _enemySpawnRoutine = EnemySpawnerRoutine();
        currentDeadEnemies = 0;

        _preSpawnDelayIncrease = 0;
        _postSpawnDelayIncrease = 0;

        _manuallySpawnedEnemyCount = 0;
        _autoSpawnedEnemyCount = 0;

        _hasSkippedWaveThisRun = false;
        _skipThisWave = false;
        
        _firstEnemyTracker = new Dictionary<EnemyManager.EnemyType, bool>();
        _currentEnemyCount = new Dictionary<EnemyManager.EnemyType, int>();
    }

    private bool AreAllEnemiesDead() {
        return currentDeadEnemies >= enemiesToSpawnThisWave + _manuallySpawnedEnemyCount;
    }

    //UI calls this once every wave to update current, previous, and future wave ids
    public void UpdateNextWave(bool incrementWave) {
        // A repeated wave keeps the wave number and the current area; only previousArea is
        // aligned, so transitions show the same area.
        if(GameManager.instance.activeBeastClass.repeatThisWave) {
            //This handles Zoo Chief - allows us to repeat the animation of a wave without incrementing wave count
            GameManager.instance.activeBeastClass.repeatThisWave = false;
            previousArea = currentArea;
        } else {
            if (incrementWave) {
                currentWave++;
            }

            SelectCurrentArea();
            SelectNextArea();
        }
    }

    //Handles all changes that must take effect before the wave spawn routine starts, such as anything map / ui related.
    public void PrepareForNextWave(bool cleanOldAssets, bool loadNewAssets) {
        //Reset values
        currentDeadEnemies = 0;
        _manuallySpawnedEnemyCount = 0;
        _autoSpawnedEnemyCount = 0;
        _isWaveOver = false;
        _currentEnemyCount.Clear();

        if (cleanOldAssets) {
            CleanUpAssets(false);
        }

        //If this is not the Tutorial Wave or Final Wave, multiply enemies per wave by user-selected difficulty
        float waveMultiplier = currentWave == Tutorial_Wave || currentWave == Final_Boss_Wave ? 1 : DifficultyHelper.GetWaveLengthMultiplier();
        // The tutorial gets 0 from both tables, so its count comes only from the manually spawned
        // tutorial enemies. AreAllEnemiesDead adds those to this count.
        int baseEnemyNumber = EpicRandom.Range(GetMinSpawnsThisWave(), GetMaxSpawnsThisWave());

        // Example: a base of 50 with a 1.2 multiplier gives FloorToInt(60.0) = 60. Flooring means
        // a fractional multiplier can only round down.
        enemiesToSpawnThisWave = Mathf.FloorToInt(baseEnemyNumber * waveMultiplier);

        //Pull a valid random number of robots using the min/max of the current wave. Then clamp with a final valid range
        healthBotsLeftThisWave = GetNumberOfHealthBotsThisWave();
        // This must run after enemiesToSpawnThisWave and healthBotsLeftThisWave are set, because
        // it sizes the gap from both.
        SetNumSpawnsTilHealthBot();

        if (loadNewAssets) {
            AreaManager.instance.LoadStandardAssets();
            AreaManager.instance.LoadAreaAssets(currentArea);
            MapManager.instance.LoadMap(currentArea.mapId);

            //On tutorial wave, pre-load enemies for the next wave
            if (isTutorialWave) {
                AreaManager.instance.LoadAreaAssets(nextArea);
            }
        }

        UpdateBurstData(currentArea);
    }

    public void StartWave() {
        if (isTutorialWave) {
            if (onTutorialStart != null) {
                onTutorialStart(Tutorial_Wave);
            }
        } else {
            if (onWaveStart != null) {
                onWaveStart(currentWave);
            }

            //Guard against the beast repeating a skip wave
            if (!_hasSkippedWaveThisRun && this.currentWave != Final_Boss_Wave && GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.SkipWave) > 0) {
                _hasSkippedWaveThisRun = true;
                _skipThisWave = true;
                CheckForEndOfWave();
            } else {
                StartCoroutine(DelayedSpawnEnemiesRoutine());
            }
        }
    }

    private IEnumerator DelayedSpawnEnemiesRoutine() {
        //Allow time for front door to finish opening before starting enemy spawning if this is the first wave
        if (currentWave == First_Wave && !EpicDebug.Skip_Breakout_Tutorial) {
            yield return new WaitForSeconds(3f);
        } else {
            yield return new WaitForSeconds(1.5f);
        }

        if (GameManager.instance.isActiveBeastAlive) {
            // The routine is started only if the beast survived the opening delay. Beast death
            // calls EndWaveSpawns, which only affects a routine that is running.
            StartCoroutine(_enemySpawnRoutine);
        }
    }

    IEnumerator CheckForWaveOverRoutine(bool forceWaveOver) {
        yield return new WaitForSeconds(0.5f);

        // && binds tighter than ||, so a forced end (skip wave) fires even if the wave was already
        // marked over. The 0.5 second wait lets late deaths land before the check.
        if (AreAllEnemiesDead() && !_isWaveOver || forceWaveOver) {
            if (onLastEnemyKilled != null) {
                onLastEnemyKilled();

                //Update flag to make sure this doesnt happen again. Can happen if extra units spawn
                _isWaveOver = true;
            }
        }
    }

    public void PrepareTutorialWave() {
        SpawnTutorialContainmentCell();
        SpawnTutorialScientists();
    }

    private void SpawnTutorialContainmentCell() {
        Vector3 localPosition = MapManager.instance.beastLocalPosition;
        localPosition.z = -6f;

        // These spawns are manual, so they skip upgrades and health countdowns and count toward
        // the tutorial total. Only the UL piece stays active at the start.
        _enemyTutorialUL = SpawnEnemy(EnemyManager.EnemyType.TutorialUL, localPosition, false);
        _enemyTutorialUR = SpawnEnemy(EnemyManager.EnemyType.TutorialUR, localPosition, false);
        _enemyTutorialLL = SpawnEnemy(EnemyManager.EnemyType.TutorialLL, localPosition, false);
        _enemyTutorialLR = SpawnEnemy(EnemyManager.EnemyType.TutorialLR, localPosition, false);
        _enemyTutorialDestroyed = SpawnEnemy(EnemyManager.EnemyType.TutorialDestroyed, localPosition, false);

        _enemyTutorialUL.transform.localRotation = Quaternion.identity;
        _enemyTutorialUR.transform.localRotation = Quaternion.identity;
        _enemyTutorialLL.transform.localRotation = Quaternion.identity;
        _enemyTutorialLR.transform.localRotation = Quaternion.identity;
        _enemyTutorialDestroyed.transform.localRotation = Quaternion.identity;
        
        _enemyTutorialUR.SetActive(false);
        _enemyTutorialLL.SetActive(false);
        _enemyTutorialLR.SetActive(false);
        _enemyTutorialDestroyed.SetActive(false);
    }

    private void SpawnTutorialScientists() {
        _enemyScientistUL = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.UpperLeft), false);
        _enemyScientistUR = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.UpperRight), false);
        _enemyScientistLL = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.LowerLeft), false);
        _enemyScientistLR = SpawnEnemy(EnemyManager.EnemyType.Scientist, MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.LowerRight), false);
    }

    private void AlertTutorialScientist(GameObject scientist) {
        scientist.GetComponent<Enemy>().TriggerAnimation(Enemy.AnimationTrigger.TransitionToMove);
    }

    private IEnumerator EnemySpawnerRoutine() {
        _currentSpawnedEnemies = 0;

        // The loop re-reads enemiesToSpawnThisWave every pass, so changes made mid-wave take
        // effect immediately. The counter rises only after the full delay, so the last wait runs
        // before the loop exits.
        while (_currentSpawnedEnemies < enemiesToSpawnThisWave) {
            //Wait for the burst delay before spawning enemies if the previous burst is empty
            if (_currentBurstSize <= 0) {
                yield return new WaitForSeconds(_currentBurstDelay);
                UpdateBurstData(currentArea);
            }

            //Determine which enemy type to spawn
            EnemyManager.EnemyType newEnemyType = ChooseEnemyTypeToSpawn();

            //Wait for a short window to show indicator for first encounter with enemy type
            yield return new WaitForSeconds(_preSpawnDelayIncrease);
            SpawnEnemy(newEnemyType);

            //Decrement the size of this burst before waiting for the next enemy
            _currentBurstSize--;

            //Wait for an additional period of time if spawning the first enemy
            yield return new WaitForSeconds(_postSpawnDelayIncrease);
            _preSpawnDelayIncrease = 0;
            _postSpawnDelayIncrease = 0;

            yield return new WaitForSeconds(currentSpawnDelay);
            _currentSpawnedEnemies++;
        }

        EndWaveSpawns();
    }

    public GameObject SpawnEnemy(EnemyManager.EnemyType enemyType, Vector3? startLocalPosition = null, bool isAutoSpawn = true, bool hasSpawnInvincibility = false) {
        GameObject newEnemy = EnemyManager.instance.CreateEnemy(enemyType);
        Enemy enemyClass = newEnemy.GetComponent<Enemy>();

        //Auto spawns receive a chance to spawn as an evolved version
        if(currentWave != Tutorial_Wave && isAutoSpawn) {
            // Upgrades are offered on every non-Easy auto-spawn or when forced by debug; the roll
            // itself happens in AddRandomUpgrade.
            if (GameManager.instance.currentDifficulty != Constants.Difficulty.Normal || EpicDebug.Force_EnemyUpgrade != null) {
                enemyClass.AddRandomUpgrade();
            }
        }

        if (hasSpawnInvincibility) { 
            enemyClass.StartSpawnInvincibility();
        }

        if (!isAutoSpawn) {
            _manuallySpawnedEnemyCount++;
        } else {
            // Only auto-spawns move the health countdown, so manual and tutorial spawns never
            // bring a health bot closer.
            _spawnsTilHealthEnemy--;    //Auto-spawned enemies increment the count til next health enemy
            _autoSpawnedEnemyCount++;
        }

        if (startLocalPosition == null) {
            MapManager.instance.PlaceEnemyAtRandomSpawner(newEnemy);
        } else { 
            //Override spawn point and place enemies where manually specified
            MapManager.instance.PlaceEnemyAtSpawner(newEnemy, MapManager.Spawner.Central, false);
            newEnemy.transform.localPosition = startLocalPosition.Value;
            newEnemy.FaceBeast(enemyClass.laneOffset);
        }

        IncreaseEnemyCount(enemyType);
        enemyClass.DoSpawnActions();

        return newEnemy;
    }

    private EnemyManager.EnemyType ChooseEnemyTypeToSpawn() {
        EnemyManager.EnemyType chosenEnemy = EnemyManager.EnemyType.Guard;

        //Spawn health bot every X robots for this wave, plus some random variation
        if(currentWave != Final_Boss_Wave && healthBotsLeftThisWave > 0 && _spawnsTilHealthEnemy <= 0 && EpicDebug.All_Waves_Unit_Count_Override == 0 &&
            (EpicDebug.Wave_One_Unit_Count_Override == 0 || currentWave > First_Wave)) {

            healthBotsLeftThisWave--;
            // This resets the countdown as soon as a bot is chosen, so the next gap is measured
            // from this spawn. The health bot itself is auto-spawned and decrements the new
            // countdown once.
            SetNumSpawnsTilHealthBot();
            return EnemyManager.EnemyType.Health;
        }

        //Determine valid weights, making sure we respect enemy caps
        int totalWeight = 0;

        for (int i = 0; i < currentArea.enemyTypes.Count; i++) {
            if(CanSpawnMoreOfEnemyType(currentArea.enemyTypes[i])) {
                totalWeight += currentArea.spawnWeights[i];
            }
        }

        //Once we have our total weight, select an enemy.
        var randomWeight = EpicRandom.Range(1, totalWeight);
        var weightScan = 0;

        for (int i = 0; i < currentArea.enemyTypes.Count; i++) {
            if (CanSpawnMoreOfEnemyType(currentArea.enemyTypes[i])) {
                weightScan += currentArea.spawnWeights[i];
            } else {
                Debug.Log("Cannot spawn enemy " + currentArea.enemyTypes[i]);
            }

            // The check runs after each index, so a capped type cannot be chosen: weightScan only
            // crosses randomWeight while adding an allowed type's weight.
            if(weightScan >= randomWeight) {
                chosenEnemy = currentArea.enemyTypes[i];
                break;
            }
        }
       
        //Determine if this enemy type is new and update flag / delays
        if(IsEnemyNew(chosenEnemy)) {
            // These delays are consumed by EnemySpawnerRoutine around the next spawn and then
            // reset to 0. Clearing the tracker flag below ensures only the first spawn of a type
            // gets them.
            _preSpawnDelayIncrease = 1.5f;
            _postSpawnDelayIncrease = 2f;
            _firstEnemyTracker[chosenEnemy] = false;
        }

        //Optional: handle custom forced enemy spawn debug flag
        if(EpicDebug.Test_Enemy != null) {
            // The forced debug type replaces the choice after the new-enemy check, so delays and
            // first-seen flags still follow the weighted pick rather than the forced type.
            chosenEnemy = (EnemyManager.EnemyType)EpicDebug.Test_Enemy; //Cast to get strict type from nullable
        }

        return chosenEnemy;
    }

    private void EndWaveSpawns() {
        // The same IEnumerator instance cannot be restarted once it has run. A fresh one is
        // created so DelayedSpawnEnemiesRoutine can start the next wave.
        StopCoroutine(_enemySpawnRoutine);

        //Refresh coroutine to allow for future iterations
        _enemySpawnRoutine = EnemySpawnerRoutine();
    }

    //Sets the burst spawn size and burst delay based on area data
    private void UpdateBurstData(Area area) {
        _currentBurstSize = Mathf.CeilToInt(area.GetNextBurstSize() * DifficultyHelper.GetBurstSizeMultiplier());
        // The delay is rounded up to whole seconds, while the burst size is rounded up to whole
        // enemies.
        _currentBurstDelay = Mathf.Ceil(area.GetNextBurstDelay() * DifficultyHelper.GetBurstDelayMultiplier());
    }

    private int GetNumberOfHealthBotsThisWave() {
        if (currentWave == Final_Boss_Wave || (currentWave == First_Wave && GameManager.instance.currentDifficulty == Constants.Difficulty.Normal)) {
            return 0;
        }

        //Define the range of health enemies spawn per-wave
        List<int> healthRangePerWave = new List<int>() {
            -1,
            3,  
            3,  
            3,  
            3,
            2,
            2,
            2,
            1,
            -1
        };

        //Get the base health enemy amount for this wave, and the 'random' range
        int baseHealthBotsThisWave = healthRangePerWave[currentWave];
        // For a table value of 3 this draws around 2 to 4 before the difficulty decrease. Table
        // entries of -1 are only reached on waves that already returned 0 above.
        var healthBotCount = EpicRandom.Range(baseHealthBotsThisWave - 1, baseHealthBotsThisWave + 1);

        //Apply any adjustments for difficulty and beast mutation
        healthBotCount = healthBotCount - DifficultyHelper.GetHealthSpawnDecrease();
        // The clamp keeps the count between 0 and 3 before the mutation bonus, so with
        // MoreHealthBots a wave can reach 4.
        healthBotCount = Mathf.Clamp(healthBotCount, 0, 3);

        if (GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.MoreHealthBots) != 0) {
            healthBotCount = healthBotCount + 1;
        }

        return healthBotCount;
    }

    //Returns a value from 0-100
    public int GetEnemyUpgradeChanceThisWave() {
        List<int> evolutionPercentagePerWave = new List<int>() {
            0,
            20,
            25,
            25,
            30,
            35,
            40,
            45,
            50,
            0
        };

        return evolutionPercentagePerWave[currentWave];
    }

    private void SetNumSpawnsTilHealthBot() {
        if (healthBotsLeftThisWave == 0) {
            return;
        }

        //We want the minimum possible spawn number to spawn a health bot to be around 20% of the wave
        int minNumSpawnsBeforeHealthBot = Mathf.FloorToInt(enemiesToSpawnThisWave * 0.2f);

        //We want the max number of spawns before health to keep up with the number left til wave is over.
        //The bot comes on the auto-spawn after the countdown runs out, so one spawn is held back for it
        int maxNumSpawnsBeforeHealthBot = Mathf.FloorToInt((float)(enemiesToSpawnThisWave - _autoSpawnedEnemyCount - 1) / healthBotsLeftThisWave);

        _spawnsTilHealthEnemy = EpicRandom.Range(minNumSpawnsBeforeHealthBot, maxNumSpawnsBeforeHealthBot);
    }

    void HandleLoad_NewGame() { 
        //Step one is to build our area data. Do this here rather than on wave manager start so we don't have to rebuild on each tutorial wave
        AreaManager.instance.BuildAreas();

        if(GameManager.instance.currentDifficulty == Constants.Difficulty.Insane) {
            AreaManager.instance.RandomizeOneEnemyPerArea();
        }

        ResetFirstEnemyTracker();

        currentWave = Tutorial_Wave;
        _hasSkippedWaveThisRun = false;
        _skipThisWave = false;

        // The debug skip starts the run directly at wave 1. UpdateNextWave(false) then picks areas
        // without incrementing the wave.
        if (EpicDebug.Skip_Breakout_Tutorial) {
            currentWave = First_Wave;
        }

        UpdateNextWave(false);
        PrepareForNextWave(false, true);
    }

    void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath enemyDeathParams) {
        currentDeadEnemies++;

        EnemyManager.EnemyType enemyType = enemyDeathParams.enemy.enemyType;

        DecreaseEnemyCount(enemyType);

        if(isTutorialWave) {
            // The tutorial steps follow death order: each kill reveals the next cell piece and
            // enables its collider. This relies on exactly these manual spawns being the only
            // tutorial deaths.
            switch(currentDeadEnemies) {
                case 1:
                    AlertTutorialScientist(_enemyScientistUL);
                    _enemyTutorialUR.SetActive(true);
                    _enemyTutorialUR.GetComponent<Collider2D>().enabled = true;
                    break;
                case 2:
                    AlertTutorialScientist(_enemyScientistUR);
                    _enemyTutorialLL.SetActive(true);
                    _enemyTutorialLL.GetComponent<Collider2D>().enabled = true;
                    break;
                case 3:
                    AlertTutorialScientist(_enemyScientistLL);
                    _enemyTutorialLR.SetActive(true);
                    _enemyTutorialLR.GetComponent<Collider2D>().enabled = true;
                    break;
                case 4:
                    AlertTutorialScientist(_enemyScientistLR);
                    _enemyTutorialDestroyed.SetActive(true);
                    _enemyTutorialDestroyed.GetComponent<Collider2D>().enabled = true;
                    break;
            }
        }

        CheckForEndOfWave();
    }

    private void CheckForEndOfWave() {
        if(AreAllEnemiesDead() || _skipThisWave) {
            if(!isTutorialWave) {
                StartCoroutine(CheckForWaveOverRoutine(_skipThisWave));
            } else {
                //For the tutorial, immediately start the next wave once all enemies are dead
                UpdateNextWave(true);
                // The tutorial advances without cleaning or loading, reusing what was loaded for
                // the tutorial, including the preloaded next area.
                PrepareForNextWave(false, false);
                StartWave();
            }
           
            // The skip flag is cleared only after it has been passed to the coroutine, so one skip
            // ends exactly one wave.
            if(_skipThisWave) {
                _skipThisWave = false;
            }
        }
    }

    void HandleLoad_BeastSelect() {
        CleanUpAssets(true);
    }

    void HandleEvent_Beast_Death() {
        EndWaveSpawns();
    }

    private void SelectCurrentArea() {
        if (currentWave == Tutorial_Wave) {
            previousArea = tutorialArea;
            currentArea = tutorialArea;
        } else if (currentWave == First_Wave) {
            previousArea = currentArea;
            currentArea = firstArea;
        } else {
            previousArea = currentArea;
            currentArea = nextArea;
        }
    }

    private void SelectNextArea() {
        if (currentWave == Tutorial_Wave) {
            //Special rule for tutorial wave: always transition to the first area. Do not use 'next likely area id'
            nextArea = firstArea;
        } else {
            nextArea = AreaManager.instance.GetAreaById(EpicRandom.GetRandomElementOfList(currentArea.nextPossibleAreaIds));
        }
    }

    private void CleanUpAssets(bool isGameOver) {
        EnemyManager.instance.CleanUp(isGameOver);
        ParticleManager.instance.CleanUp();
        WeaponManager.instance.CleanUpEnemyWeapons(isGameOver);

        //Clean beast weapons only if the beast is fully destroyed, otherwise go straight to loading new enemy wave
        if (isGameOver) {
            GizmoManager.instance.CleanUp();
            WeaponManager.instance.CleanUpBeastWeapons();
        }
    }

    //Makes sure any enemy type that is first seen in the easy difficulty only has 1 instance
    private void ResetFirstEnemyTracker() {
        _firstEnemyTracker.Clear();

        FlagFirstEnemiesPerArea(firstArea, Constants.Difficulty.None);
    }

    //Flag each enemy within an area as new. Recursively go through areas to get all possible enemy types this run.
    private void FlagFirstEnemiesPerArea(Area area, Constants.Difficulty highestDifficulty) {
        //Simple algorithm, intentionally inefficient. Area counts are low enough that it shouldn't affect play.
        foreach (EnemyManager.EnemyType enemyType in area.enemyTypes) {
            //Skip already flagged enemies
            if (_firstEnemyTracker.ContainsKey(enemyType)) {
                continue;
            }

            //Enemies should flag as new, if we are not already passed this difficulty (ex: don't flag easy enemies another time on hard mode)
            bool isEnemyNew = GameManager.instance.currentDifficulty <= highestDifficulty;
            _firstEnemyTracker.Add(enemyType, isEnemyNew);
        }


        for (int i = 0; i < area.nextPossibleAreaIds.Count; i++) {
            if(area.nextPossibleAreaIds[i] == Area.AreaId.None) {
                // A None id ends the scan for the remaining ids of this area. There is no visited
                // set, so the recursion ends only because types already flagged are skipped, not
                // because areas are; cyclic area links would recurse without end.
                return;
            }
            
            Area nextArea = AreaManager.instance.GetAreaById(area.nextPossibleAreaIds[i]);
            // Index 0 is the main progression path and flags as Normal; later indices flag only up
            // to Hard.
            if(i > 0) {
                //Any enemy types that are optional for area progression should only become new in hard mode
                FlagFirstEnemiesPerArea(nextArea, Constants.Difficulty.Hard);
            } else {
                //Important enemy types should be new in normal mode
                FlagFirstEnemiesPerArea(nextArea, Constants.Difficulty.Normal);
            }
        }
    }

    //Returns if this is the first wave to spawn this enemy type
    private bool IsEnemyNew(EnemyManager.EnemyType enemyType) {
        bool isNew;

        if(_firstEnemyTracker.TryGetValue(enemyType, out isNew)) {
            return isNew;
        }

        return false;
    }

    private bool CanSpawnMoreOfEnemyType(EnemyManager.EnemyType enemyType) {
        int maxSpawns =  EnemyManager.instance.GetMaxSpawnsByType(enemyType);

        // -1 from GetMaxSpawnsByType means no cap for that type.
        return maxSpawns == -1 || GetEnemyCount(enemyType) < maxSpawns;
    }
}
