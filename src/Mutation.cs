using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for a buyable upgrade. Every per-behavior list is indexed the same way as the behavior
/// list, and value = base + level * (currentLevel - 1).
/// </summary>
public abstract class Mutation
{
    public delegate void MutationLevelEvent();
    public static MutationLevelEvent onMutationLevelUp;

    public delegate void MutationSelectEvent(Mutation mutation);
    public static MutationSelectEvent onMutationSelect;

    public enum BehaviorType
    {
        IncreaseMaxHealth,
        IncreaseCurrentHealth,
        CooldownReduction,
        IncreaseDamage,
        KnockbackPercent,
        IncreaseHealthToMax,
        IncreaseCritChance,
        IncreaseCritPower,
        WormholeCooldown,
        WormholeCount,
        Thorns,
        AreaDamageOverTime,
        SpecialMinesCount,
        SpecialMinesDamage,
        OrbiterSlowPercent,
        OrbiterNormalDamage,
        OrbiterBombDamage,
        OrbiterBombCount,
        HitStunIncreasePercent,
        DamageForHealth,
        /// <summary>
        /// Explicit 21 skips 20, so every later member is shifted by one. Values may be stored, so
        /// changing the order or numbering changes their meaning.
        /// </summary>
        CritsplosionCooldown = 21,
        CritsplosionDamage,
        TimedLightningCooldown,
        SpecialLightningCount,
        IncreaseWeaponDamage,
        OrbiterSlowDamage,
        CooldownOnKills,
        NoComboBreak,
        MoreHealthBots,
        OrbiterPoisonDamage,
        SpecialScuttlebugDamage,
        SpecialScuttleBugCount,
        OrbiterBouncerDamage,
        OrbiterBouncerCombo,
        OrbiterMasteryDamage,
        WeaknessPoolCooldown,
        OrbiterSpeedDamage,
        LowHpShield,
        WaveStartShield,
        MultikillSlowPercent,
        SkipWave,
        RepeatWave,
        DamageUpFromDamage,
        DoubleHealthGains,
        IncreaseMultikillTimer,
        IncreaseMultikillScore,
        LowHpDamage
    };

    public enum MutId
    {    // ADD NEW MUTS FROM HERE
        Default = -1,
        MaxHealthCooldown = 0,
        Cooldown = 1,
        Damage = 2,
        Knockback = 3,
        MaxHealthDamage = 4,
        CritMaster = 5,
        MaxHealthCrit = 6,
        TwoMaxHealth = 7,
        ThornSkin = 8,
        SpecialMines = 9,
        ComboCrit = 10,
        Wormhole = 11,
        LowHpDamage = 14,
        OrbiterSlow = 15,
        OrbiterNormal = 16,
        OrbiterBomb = 17,
        HitStun = 18,
        TimedLightning = 20,
        SpecialLightning = 21,
        KillCooldown = 23,
        NoComboBreak = 24,
        MoreHealthBots = 25,
        OrbiterPoison = 26,
        SpecialScuttlebug = 27,
        OrbiterBouncer = 28,
        OrbiterMaster = 29,
        TimedWeaknessPool = 30,
        OrbiterSpeed = 31,
        LowHpShield = 32,
        WaveStartShield = 33,
        SkipWave = 35,
        RepeatWave = 36,
        DamageFromDamage = 37,
        BillOfHealth = 38,
        MultikillMaster = 39,
        // TO HERE
    };

    public List<BehaviorType> behaviors
    {
        get { return _behaviors; }
    }

    public MutId mutId
    {
        get { return _mutId; }
        protected set { _mutId = value; }
    }

    public string name
    {
        get { return _name; }
        protected set { _name = value; }
    }

    public bool isActive
    {
        get { return _isActive; }
        set { _isActive = value; }
    }

    public string GetDescription(bool showLevelAdd)
    {
        string descString = GetRawDescription(showLevelAdd);

        // Turns the short <c> tag in descriptions into orange rich-text color tags.
        descString = descString.Replace("<c>", "<color=orange>").Replace("</c>", "</color>");

        return descString;
    }

    // if showLevelAdd is enabled, will add green text to showcase the improvement when upgrading
    protected string GetDescValue(int behaviorIndex, bool showLevelAdd)
    {
        float baseValue = GetBaseValuesDescription()[behaviorIndex];
        float levelValue = GetLevelValuesDescription()[behaviorIndex];
        bool isFlooredValue = GetIsFlooredValues()[behaviorIndex];

        // For example, base 15, level 5, currentLevel 3 gives 15 + 5*2 = 25 now and 30 for the
        // next level. Levels 0 and 1 both show only the base.
        float totalLevelValue = currentLevel > 1 ? levelValue * (currentLevel - 1) : 0f; // Level 1 has baseValue available to it already
        float currentValue = baseValue + totalLevelValue;
        float nextLevelValue = currentValue + levelValue;

        if (isFlooredValue)
        {
            currentValue = Mathf.Floor(currentValue);
            nextLevelValue = Mathf.Floor(nextLevelValue);
        }

        string outString = EpicUtils.formatNumberWithCommas(currentValue);

        // The preview is hidden for unowned (level 0) and maxed mutations and for values that do
        // not grow. A negative step is shown without a plus sign.
        bool showAddText = showLevelAdd && currentLevel > 0 && currentLevel < maxLevel && levelValue != 0f;
        if (showAddText)
        {
            float totalAddAmount = nextLevelValue - currentValue;
            string additionalString = EpicUtils.formatNumberWithCommas(totalAddAmount);
            additionalString = totalAddAmount >= 0f ? "+" + additionalString : additionalString;

            outString += " <color=lime>(" + additionalString + ")</color>";
        }
        return outString;
    }

    public int priceForNextLevel
    {
        // goes up to 10 and when the current level hits 11 it is maxed
        get
        {
            // Also caps the index into the cost row at 10, the eleventh entry.
            if (currentLevel >= 11 || currentLevel >= maxLevel)
            {
                return 0;
            }

            // Cost row is picked by shop tier and column by current level. The row must have an
            // entry for every level below the cap.
            int currentCost = MutationManager.instance.mutationCostMatrix[shopTier][currentLevel];

            // bonus cost if it only has one level
            if (maxLevel == 1)
            {
                // For example, a matrix cost of 100 becomes 300 for a single-level mutation, 200
                // for up to 6 levels, and 100 otherwise.
                currentCost = Mathf.FloorToInt(currentCost * 3f);
            }
            else if (maxLevel <= 6)
            {
                currentCost = Mathf.FloorToInt(currentCost * 2f);
            }

            return currentCost;
        }
    }

    public int shopTier
    {
        get { return _shopTier; }
        protected set { _shopTier = value; }
    }

    public int maxLevel
    {
        get { return _maxLevel; }
        protected set { _maxLevel = value; }
    }

    public int currentLevel
    {
        get { return _currentLevel; }
        set
        {
            // Do nothing if this is the same as our existing level
            if (_currentLevel == value) return;

            // Values above the cap are clamped to maxLevel without raising onMutationLevelUp.
            if (value > maxLevel)
            {
                _currentLevel = maxLevel;
            }
            else
            {
                // Lowering the level, including setting it to 0, also raises the level-up event.
                _currentLevel = value;

                if (onMutationLevelUp != null)
                {
                    onMutationLevelUp();
                }
            }
        }
    }

    public bool isMaxed
    {
        get { return currentLevel > 0 && currentLevel == maxLevel; }
    }

    public bool hasMutation
    {
        get { return _currentLevel > 0; }
    }

    protected Beast beastClass
    {
        // Reads the active beast on every access, so it is only valid while a beast is active.
        get { return GameManager.instance.activeBeastClass; }
    }

    private MutId _mutId = MutId.Default;
    private string _name = "Needs name";
    private int _maxLevel = 1;    

    private readonly List<BehaviorType> _behaviors; // what the mutation affects
    private List<float> _baseValues; // has the values that the mutation starts at for each behavior, index is equal to respective behavior index
    private List<float> _levelValues; // has the values to add for each level for each behavior

    private int _shopTier = 0;
    private bool _isActive = false;
    private int _currentLevel;

    // Must be called after subclass initializes to support settable/modifiable values
    protected Mutation()
    {
        // Runs the subclass override before the subclass constructor body, so subclass field
        // initializers and constructor code are not yet applied when it runs. Field values must be
        // set here.
        InitMutationProperties(); // where mutationId, name, shopTier, and maxLevel get set
        // Tier 0 mutations start owned at level 1; other tiers start at 0 and must be bought.
        currentLevel = shopTier == 0 ? 1 : 0; // base is to get to top

        // gets static values, can have additional ones that use transient values
        _behaviors = GetBehaviors();
        // Base and level values are looked up by behavior index, so all three lists must be the
        // same length. Only the first two are checked.
        _baseValues = GetBaseValuesStatic();
        _levelValues = GetLevelValuesStatic();

        // Error checking        
        if (_behaviors.Count == 0 || _baseValues.Count == 0)
        {
            Debug.LogError("ERROR: MUTATION ARRAY IS EMPTY IN " + this.GetType());
        }

        if (_behaviors.Count != _baseValues.Count)
        {
            Debug.LogError("MUTATION ARRAY LENGTH MISMATCH IN " + this.GetType());
        }
    }

    protected abstract string GetRawDescription(bool showLevelAdd);
    protected abstract void InitMutationProperties(); // where mutationId, name, shopTier, and maxLevel get set
    protected abstract List<BehaviorType> GetBehaviors();
    protected abstract List<float> GetBaseValuesStatic(); // has the values that the mutation starts at for each behavior, index is equal to respective behavior index
    protected abstract List<float> GetLevelValuesStatic(); // has the values to add for each level for each behavior    

    protected virtual List<bool> GetIsFlooredValues() // a list of booleans for what values should be floored to ints, indexes match behaviors
    {
        // Builds one false per behavior, so by default no value is floored.
        int behaviorCount = GetBehaviors().Count;
        List<bool> isFlooredValues = new List<bool>();
        for( int i = 0; i < behaviorCount; i += 1 )
        {
            isFlooredValues.Add( false );
        }
        return isFlooredValues;
    }

    // these two are used in the mutation description and what the beast would increase to for the NEXT level
    protected virtual List<float> GetBaseValuesDescription()
    {
        return GetBaseValuesStatic();
    }
    protected virtual List<float> GetLevelValuesDescription()
    {
        return GetLevelValuesStatic();
    }

    // These two are used when the beast is first receiving the mutation.  Used to work with temp values that aren't static
    protected virtual List<float> GetBaseValuesOnBeastAdd()
    {
        return GetBaseValuesStatic();
    }
    protected virtual List<float> GetLevelValuesOnBeastAdd()
    {
        return GetLevelValuesStatic();
    }
    
    // these two are used when from the beast itself is asking for them from a behavior request and have the correct values loaded the first time
    protected virtual List<float> GetBaseValuesOnRequest()
    {
        return _baseValues;
    }
    protected virtual List<float> GetLevelValuesOnRequest()
    {
        return _levelValues;
    }

    public void DoPreviewActions()
    {
        MapManager.instance.RecyclePreviewLoaders();
        DoCustomPreviewActions();
    }

    protected virtual void DoCustomPreviewActions()
    {
    }

    public void DoConfirmActions()
    {
        if (onMutationSelect != null)
        {
            onMutationSelect(this);
        }

        // Values are replaced at confirm time, so a subclass can fix in beast-dependent numbers
        // once the beast takes the mutation.
        _baseValues = GetBaseValuesOnBeastAdd();
        _levelValues = GetLevelValuesOnBeastAdd();

        _isActive = true;
        DoCustomConfirmActions();

        // Runs last, after the mutation is active and its custom actions have run.
        WaveOverUIManager.instance.SlideOutMutationAndSerumPanelsAndFadeOut();
    }

    protected virtual void DoCustomConfirmActions()
    {
    }
    
    public virtual void PoolMutationAssets()
    {
    }
    
    public float GetBehaviorValue(BehaviorType behavior)
    {
        float returnVar = 0f;

        // loop through all behaviors of this mutation
        for (int i = 0; i < _behaviors.Count; i++)
        {
            // if the behavior equals the one being searched for, get get the value of that behavior
            if (_behaviors[i] == behavior)
            {
                // get this object's values BEFORE calculating values
                _baseValues = GetBaseValuesOnRequest();
                _levelValues = GetLevelValuesOnRequest();

                // Same formula as the description, but using the on-request values.
                float totalLevelValue = currentLevel > 1 ? _levelValues[i] * (currentLevel - 1) : 0f; // Level 1 has baseValue available to it already
                returnVar = _baseValues[i] + totalLevelValue;

                if (GetIsFlooredValues()[i] == true)
                {
                    returnVar = Mathf.Floor(returnVar);
                }

                break;
            }
        }
        
        // Returns 0 when this mutation lacks the behavior.
        return returnVar;
    }

    protected List<float> GetStaticValuesForDescription()
    {
        List<float> behaviorValueList = new List<float>();

        List<float> baseValues = GetBaseValuesStatic();
        List<float> levelValues = GetLevelValuesStatic();

        for (int i = 0; i < _behaviors.Count; i++)
        {
            // Uses only the static values, ignoring beast-dependent overrides.
            float totalLevelValue = currentLevel > 1 ? levelValues[i] * (currentLevel - 1) : 0f; // Level 1 has baseValue available to it already
            behaviorValueList.Add(baseValues[i] + totalLevelValue);
        }

        return behaviorValueList;
    }

    public bool HasBehavior(BehaviorType behavior)
    {
        return _behaviors.Contains(behavior);
    }

    public bool IsValidForBeast()
    {
        // Only owned mutations not yet applied to the beast qualify.
        return !isActive && currentLevel > 0;
    }
}
