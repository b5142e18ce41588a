using System.Collections.Generic;
using DigitalRuby.ThunderAndLightning;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start. Unity would load the game's objects from its scene, and there is none, so this
/// creates one active object per scene object, with its component. It sets only the scene values
/// that the engine's blank placeholders cannot give: the difficulty or serum of the buttons that
/// carry one, the tutorial layouts in style order, the prefab fields, the score text that popups
/// find by name, the objects that need a second component or a given parent, the overlays'
/// drawing order, the input blockers' stretch, and the mutation options' start disabled.
/// </summary>
public static class SceneBuilder
{
    #region Start

    [RuntimeInitializeOnLoadMethod]
    static void BuildScene()
    {
        List<GameObject> scene = new List<GameObject>();

        Create<GameManager>(scene);
        Create<PlayerManager>(scene);
        Create<SaveManager>(scene);
        Create<PurchaseManager>(scene);
        Create<MutationManager>(scene);
        Create<BeastDataManager>(scene);
        Create<BeastManager>(scene);
        Create<MapManager>(scene);
        Create<AudioManager>(scene);
        Create<CanvasManager>(scene);
        Create<TitleUIManager>(scene);
        Create<GameHubUIManager>(scene);
        DrawOver(Create<LoadingOverlayUIManager>(scene), 3);
        LoadingDoorsUIManager loadingDoors = DrawOver(Create<LoadingDoorsUIManager>(scene), 2);

        BeastSelectUIManager beastSelect = Create<BeastSelectUIManager>(scene);
        beastSelect.btnEasy = CreateChild<EpicButtonDifficulty>(beastSelect, "btnEasy");
        beastSelect.btnEasy.difficulty = Constants.Difficulty.Normal;
        beastSelect.btnHard = CreateChild<EpicButtonDifficulty>(beastSelect, "btnHard");
        beastSelect.btnHard.difficulty = Constants.Difficulty.Hard;
        beastSelect.btnInsane = CreateChild<EpicButtonDifficulty>(beastSelect, "btnInsane");
        beastSelect.btnInsane.difficulty = Constants.Difficulty.Insane;
        beastSelect.btnSerumHealth = CreateSerumButton(beastSelect, "btnSerumHealth", Serum.SerumId.Heal);
        beastSelect.btnSerumStrength = CreateSerumButton(beastSelect, "btnSerumStrength", Serum.SerumId.Strength);
        beastSelect.btnSerumReroll = CreateSerumButton(beastSelect, "btnSerumReroll", Serum.SerumId.Reroll);

        MainShopUIManager mainShop = Create<MainShopUIManager>(scene);
        mainShop.listItemMutationPrefab = LoadPrefab("ListItemMutation");

        DrawOver(Create<ConfirmUIManager>(scene), 5);
        CurrencyShopUIManager currencyShop = Create<CurrencyShopUIManager>(scene);
        Create<SettingsUIManager>(scene);
        Create<OptionsUIManager>(scene);
        Create<TutorialManager>(scene);

        TutorialUIManager tutorialUI = DrawOver(Create<TutorialUIManager>(scene), 4);
        tutorialUI.imageGradient = CreateChild<CanvasGroup>(tutorialUI, "imageGradient").gameObject;
        tutorialUI.layoutList = new List<GameObject>();
        for (int style = 0; style <= (int)TutorialUIManager.LayoutStyle.Style7; style++)
        {
            GameObject layout = Object.Instantiate(LoadPrefab("Layout" + style), tutorialUI.transform);
            layout.name = "Layout" + style;
            tutorialUI.layoutList.Add(layout);
        }

        GameOverUIManager gameOver = Create<GameOverUIManager>(scene);
        gameOver.mutationBarIcon_GameOver = LoadPrefab("MutationBarIconGameOver");
        gameOver.rectTransformFinalMutations = CreateChild<RectTransform>(gameOver, "rectTransformFinalMutations");

        WaveOverUIManager waveOver = Create<WaveOverUIManager>(scene);
        waveOver.btnMutateOption1 = CreateMutationButton(waveOver, "btnMutateOption1");
        waveOver.btnMutateOption2 = CreateMutationButton(waveOver, "btnMutateOption2");
        waveOver.btnMutateOption3 = CreateMutationButton(waveOver, "btnMutateOption3");
        waveOver.btnSerumHealth = CreateSerumButton(waveOver, "btnSerumHealth", Serum.SerumId.Heal);
        waveOver.btnSerumStrength = CreateSerumButton(waveOver, "btnSerumStrength", Serum.SerumId.Strength);
        waveOver.btnSerumReroll = CreateSerumButton(waveOver, "btnSerumReroll", Serum.SerumId.Reroll);

        Create<WaveManager>(scene);
        Create<AreaManager>(scene);

        EnemyManager enemyManager = Create<EnemyManager>(scene);
        enemyManager.healthBarSmall = LoadPrefab("HealthBarSmall");
        enemyManager.healthBarMedium = LoadPrefab("HealthBarMedium");
        enemyManager.healthBarLarge = LoadPrefab("HealthBarLarge");
        enemyManager.healthBarBoss = LoadPrefab("HealthBarBoss");

        Create<WeaponManager>(scene);
        Create<GizmoManager>(scene);
        Create<ParticleManager>(scene);

        StatusEffectManager statusEffectManager = Create<StatusEffectManager>(scene);
        statusEffectManager.statusEffectBar = LoadPrefab("StatusEffectBar");

        Create<SerumManager>(scene);

        PopupUIManager popupUI = DrawOver(Create<PopupUIManager>(scene), 1);
        popupUI.popupPrefab = LoadPrefab("Popup");
        popupUI.popupScorePrefab = LoadPrefab("PopupScore");
        popupUI.popupOnBackgroundPrefab = LoadPrefab("PopupOnBackground");
        popupUI.popupDamagePrefab = LoadPrefab("PopupDamage");
        popupUI.popupCriticalPrefab = LoadPrefab("PopupCritical");
        popupUI.popupRampagePrefab = LoadPrefab("PopupRampage");
        popupUI.popupScrapBonusPrefab = LoadPrefab("PopupScrapBonus");
        popupUI.popupPauseCountdownPrefab = LoadPrefab("PopupPauseCountdown");
        popupUI.popupTextYellowPrefab = LoadPrefab("PopupTextYellow");

        ScoreUIManager scoreUI = Create<ScoreUIManager>(scene);
        scoreUI.textScore = CreateChild<TextMeshProUGUI>(scoreUI, "ScoreText");

        HealthBarUIManager healthBarUI = Create<HealthBarUIManager>(scene);
        healthBarUI.healthHeartPrefab = LoadPrefab("HealthHeart");

        Create<BattleControlsUIManager>(scene);
        BattleControlsTutorialUIManager battleControlsTutorial = Create<BattleControlsTutorialUIManager>(scene);
        battleControlsTutorial.tutorialGlowUL = CreateChild<Animator>(battleControlsTutorial, "tutorialGlowUL").gameObject;
        battleControlsTutorial.tutorialGlowLL = CreateChild<Animator>(battleControlsTutorial, "tutorialGlowLL").gameObject;
        battleControlsTutorial.tutorialGlowUR = CreateChild<Animator>(battleControlsTutorial, "tutorialGlowUR").gameObject;
        battleControlsTutorial.tutorialGlowLR = CreateChild<Animator>(battleControlsTutorial, "tutorialGlowLR").gameObject;
        Create<WaveProgressUIManager>(scene);

        MutationBarUIManager mutationBar = Create<MutationBarUIManager>(scene);
        mutationBar.mutationBarIcon_Battle = LoadPrefab("MutationBarIconBattle");

        Create<GlobalSpriteManager>(scene);
        Create<LightningManager>(scene);
        Create<ComboUIManager>(scene);
        Create<SerumsBarUIManager>(scene);

        // Every object wakes once all are built, as they would on a scene load.
        foreach (GameObject obj in scene)
        {
            obj.SetActive(true);
        }

        // The beast select screen hides its panels, not itself, so its widgets sit in them; so do
        // the locked notes of beast select and the shop.
        foreach (Transform widget in beastSelect.GetComponentsInChildren<Transform>())
        {
            if (widget.parent == beastSelect.transform && widget.gameObject != beastSelect.beastSelect_LOW && widget.gameObject != beastSelect.beastSelect_HIGH)
            {
                widget.SetParent(beastSelect.beastSelect_HIGH.transform, false);
            }
        }
        foreach (Component widget in new Component[] { beastSelect.btnUnlock, beastSelect.textUnlockBeastName, beastSelect.textUnlockPrice })
        {
            widget.transform.SetParent(beastSelect.panelLocked.transform, false);
        }
        mainShop.textLockedDetails.transform.SetParent(mainShop.panelLocked.transform, false);

        // The input blockers are images stretched over their parent: the tutorial's gradient and
        // the loading doors' and popups' disablers over the screen, the currency shop's over its
        // buttons, and the shop's locked panel over its list.
        foreach (GameObject blocker in new GameObject[] { tutorialUI.imageGradient, loadingDoors.imageDisabler, popupUI.imageDisabler, currencyShop.imageDisabler, mainShop.panelLocked })
        {
            blocker.AddComponent<Image>();
            RectTransform rect = blocker.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
        }
    }

    #endregion Start

    #region Helpers

    /// <summary>
    /// A scene object, inactive until the whole scene is built.
    /// </summary>
    static T Create<T>(List<GameObject> scene) where T : Component
    {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.SetActive(false);
        scene.Add(obj);
        return obj.AddComponent<T>();
    }

    static T CreateChild<T>(Component parent, string name) where T : Component
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform, false);
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    /// <summary>
    /// An overlay gets a canvas of its own, drawn over those of a lower order and over the screens.
    /// </summary>
    static T DrawOver<T>(T overlay, int sortingOrder) where T : Component
    {
        overlay.gameObject.AddComponent<Canvas>().sortingOrder = sortingOrder;
        return overlay;
    }

    static EpicButtonSerum CreateSerumButton(Component parent, string name, Serum.SerumId serumId)
    {
        EpicButtonSerum button = CreateChild<EpicButtonSerum>(parent, name);
        button.serumId = serumId;
        return button;
    }

    /// <summary>
    /// A mutation option shows its mutation's icon on an image of its own. It starts disabled, as
    /// it is off screen until the options are built.
    /// </summary>
    static EpicButtonMutation CreateMutationButton(Component parent, string name)
    {
        EpicButtonMutation button = CreateChild<Image>(parent, name).gameObject.AddComponent<EpicButtonMutation>();
        button.startDisabled = true;
        return button;
    }

    static GameObject LoadPrefab(string name)
    {
        return Resources.Load<GameObject>("UI/" + name);
    }

    #endregion Helpers
}
