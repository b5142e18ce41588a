using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds every mutation, keyed by its MutId's underlying int; draws the mutations offered after a
/// wave; prices and gates the mutation shop; and saves and loads the mutation levels.
/// </summary>
public class MutationManager : MonoBehaviour
{
    #region Enums

    public enum IconStyle
    {
        Max
    }

    #endregion Enums

    #region Events

    /// <summary>
    /// Raised once the mutations exist and their saved levels are applied.
    /// </summary>
    public delegate void LoadEvent();
    public static LoadEvent onMutationLoadComplete;

    #endregion Events

    #region Constants

    /// <summary>
    /// One choice per option button of the wave-over screen.
    /// </summary>
    private const int Mutation_Choice_Count = 3;

    /// <summary>
    /// Tiers 0 and 1 are always open; each later tier needs this many more mutations unlocked in
    /// the shop (tier 2 needs 3, tier 3 needs 6, tier 4 needs 9).
    /// </summary>
    private const int Mutations_Per_Tier = 3;

    #endregion Constants

    #region Public Variables

    /// <summary>
    /// BioBits for the next level: a row per shop tier, a column per current level (0 to 10).
    /// Column 0 unlocks a mutation (tier 0 mutations start unlocked); the tutorials' gifts of 50
    /// and 250 BioBits buy the first tier 0 upgrade and the first tier 1 unlock.
    /// </summary>
    public int[][] mutationCostMatrix = new int[][]
    {
        new int[] { 50, 50, 100, 150, 200, 300, 400, 500, 650, 800, 1000 },
        new int[] { 250, 100, 150, 200, 300, 400, 500, 650, 800, 1000, 1250 },
        new int[] { 750, 200, 300, 400, 500, 650, 800, 1000, 1250, 1500, 2000 },
        new int[] { 1500, 300, 400, 500, 650, 800, 1000, 1250, 1500, 2000, 2500 },
        new int[] { 3000, 400, 500, 650, 800, 1000, 1250, 1500, 2000, 2500, 3000 }
    };

    #endregion Public Variables

    #region Private Variables

    static MutationManager _instance;
    public static MutationManager instance { get { return _instance; } }

    /// <summary>
    /// Mutation icons are art: every icon is this blank, which the scene sets.
    /// </summary>
#pragma warning disable 0649
    [SerializeField] Sprite _blankIcon;
#pragma warning restore 0649

    private Dictionary<int, Mutation> _mutationLookup = new Dictionary<int, Mutation>();

    #endregion Private Variables

    #region Unity Functions

    void Awake()
    {
        _instance = this;

        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
    }

    #endregion Unity Functions

    #region Public Functions

    /// <summary>
    /// Must run before the save is loaded. Mutations still on MutId.Default (Critsplosion,
    /// HealthFromDamage, MultikillSlowTime) share the id -1, so they have no place in the lookup,
    /// the shop or the save, and stay out of the game.
    /// </summary>
    public void InitializeAllMutations()
    {
        List<Mutation> allMutations = new List<Mutation>
        {
            new MutationMaxHealthCooldown(),
            new MutationCooldown(),
            new MutationDamage(),
            new MutationKnockback(),
            new MutationMaxHealthDamage(),
            new MutationCritMaster(),
            new MutationMaxHealthCrit(),
            new MutationTwoMaxHealth(),
            new MutationThornSkin(),
            new MutationSpecialMine(),
            new MutationComboCrit(),
            new MutationWormhole(),
            new MutationLowHpDamage(),
            new MutationOrbiterSlow(),
            new MutationOrbiter(),
            new MutationOrbiterBomb(),
            new MutationHitStun(),
            new MutationTimedLightning(),
            new MutationSpecialLightning(),
            new MutationKillCooldown(),
            new MutationNoComboBreak(),
            new MutationMoreHealthBots(),
            new MutationOrbiterPoison(),
            new MutationSpecialScuttlebug(),
            new MutationOrbiterBouncer(),
            new MutationOrbiterMaster(),
            new MutationTimedWeaknessPool(),
            new MutationOrbiterSpeed(),
            new MutationLowHpShield(),
            new MutationWaveStartShield(),
            new MutationSkipWave(),
            new MutationRepeatWave(),
            new MutationDamageFromDamage(),
            new MutationBillOfHealth(),
            new MutationMultikillMaster(),
            new MutationCritsplosion(),
            new MutationHealthFromDamage(),
            new MutationMultikillSlowTime()
        };

        foreach (Mutation mutation in allMutations)
        {
            if (mutation.mutId != Mutation.MutId.Default)
            {
                _mutationLookup[(int)mutation.mutId] = mutation;
            }
        }
    }

    public Dictionary<int, Mutation> GetAllMutations()
    {
        return _mutationLookup;
    }

    public Mutation GetMutationById(Mutation.MutId mutId)
    {
        return _mutationLookup[(int)mutId];
    }

    public Sprite GetIconById(Mutation.MutId mutId, IconStyle iconStyle)
    {
        return _blankIcon;
    }

    /// <summary>
    /// Draws the mutations offered after a wave from those the beast may take (unlocked and not
    /// taken this run), and pools their preview assets for the wave-over screen. A reroll passes
    /// the current choices: they are drawn again only if too few others remain.
    /// </summary>
    public List<Mutation> GetMutationChoices(List<Mutation> currentChoices = null)
    {
        List<Mutation> validMutations = _mutationLookup.Values.Where(mutation => mutation.IsValidForBeast()).ToList();
        List<Mutation> choices = new List<Mutation>();

        if (currentChoices != null)
        {
            AddRandomChoices(validMutations.Except(currentChoices).ToList(), choices);
        }
        AddRandomChoices(validMutations.Except(choices).ToList(), choices);

        foreach (Mutation choice in choices)
        {
            choice.PoolMutationAssets();
        }
        return choices;
    }

    public int GetHighestBuyableMutationTier()
    {
        int tier = mutationCostMatrix.Length - 1;
        while (GetMutationsNeededToAccessTier(tier) > 0)
        {
            tier--;
        }
        return tier;
    }

    /// <summary>
    /// How many more mutations above tier 0 must be unlocked before the tier can be bought from.
    /// </summary>
    public int GetMutationsNeededToAccessTier(int tier)
    {
        int unlockedCount = _mutationLookup.Values.Count(mutation => mutation.shopTier > 0 && mutation.hasMutation);
        return Mathf.Max(0, (tier - 1) * Mutations_Per_Tier - unlockedCount);
    }

    public Dictionary<int, int> GetMutationLevelDict()
    {
        return _mutationLookup.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.currentLevel);
    }

    #endregion Public Functions

    #region Private Functions

    private void AddRandomChoices(List<Mutation> candidates, List<Mutation> choices)
    {
        while (choices.Count < Mutation_Choice_Count && candidates.Count > 0)
        {
            Mutation choice = candidates.GetRandomElementOfList();
            candidates.Remove(choice);
            choices.Add(choice);
        }
    }

    #endregion Private Functions

    #region Event Handling

    void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob saveBlob)
    {
        foreach (KeyValuePair<int, int> savedLevel in saveBlob.mutationLevels)
        {
            _mutationLookup[savedLevel.Key].currentLevel = savedLevel.Value;
        }

        if (onMutationLoadComplete != null)
        {
            onMutationLoadComplete();
        }

        SaveManager.instance.LoadOk();
    }

    /// <summary>
    /// A mutation is taken once per run: the beast drops its mutations at the same time.
    /// </summary>
    void HandleEvent_GameManager_EndGameCleanup()
    {
        foreach (Mutation mutation in _mutationLookup.Values)
        {
            mutation.isActive = false;
        }
    }

    #endregion Event Handling
}
