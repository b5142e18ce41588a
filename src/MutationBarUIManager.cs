using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a vertical column of icons, one per selected mutation, stacked upward in selection order
/// inside rectTransformActiveMutations.
/// </summary>
public class MutationBarUIManager : MonoBehaviour
{
    private int _mutationCount;
    public RectTransform rectTransformActiveMutations;
    public GameObject mutationBarIcon_Battle;
    private static MutationBarUIManager _instance;


    public static MutationBarUIManager instance
    {
        get
        {
            return _instance;
        }
    }

    #region Mono

    private void Awake()
    {
        // The last instance to wake wins; handlers are subscribed to static events until it is
        // destroyed.
        _instance = this;
        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
        Mutation.onMutationSelect += HandleEvent_Mutation_MutationSelect;
        Open();
        // Starts empty so a reused scene never shows icons from a previous run.
        ClearAllMutations();
    }

    private void OnDestroy()
    {
        LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;
        GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;
        Mutation.onMutationSelect -= HandleEvent_Mutation_MutationSelect;
    }

    private void Open()
    {
        gameObject.SetActive(true);
    }
    #endregion


    /// <summary>
    /// Each icon is scaled to the bar width and shifted up by its scaled height times the count so
    /// far. Example: a 64x32 sprite in a 128 px bar scales by 2, so the height is 64 and the third
    /// icon sits 128 px above the first.
    /// </summary>
    public void AddMutationToBar(Mutation mutation)
    {
        GameObject newIconObj = Instantiate(mutationBarIcon_Battle);
        newIconObj.transform.SetParent(rectTransformActiveMutations.transform, false);

        Sprite spriteStyleMax = MutationManager.instance.GetIconById(mutation.mutId, MutationManager.IconStyle.Max);

        newIconObj.GetComponent<Image>().sprite = spriteStyleMax;
        newIconObj.GetComponent<Animator>().SetTrigger("TransitionIn");

        // icon height
        float spriteHeightPx = spriteStyleMax.rect.height;
        // icon width
        float spriteWidthPx = spriteStyleMax.rect.width;

        // get the icon position
        Vector2 iconAnchor = newIconObj.GetComponent<RectTransform>().anchoredPosition;

        // get the bar width
        float barWidthPx = UITools.GetRectTransformPixelSize(rectTransformActiveMutations).width;

        // scale icon to fit width
        float scaleStyleMax = barWidthPx / spriteWidthPx;

        // use the proportion to find what the icon height needs to be for no distortion
        float iconHeightPx = spriteHeightPx * scaleStyleMax;

        // multiply by how many mutations we have to move into the row

        float posYOffsetPx = iconHeightPx * _mutationCount;

        // Assumes every icon sprite has the same height; mixed heights would overlap or leave
        // gaps, because the offset uses the current sprite only.
        newIconObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(iconAnchor.x, iconAnchor.y + posYOffsetPx);

        // Incremented after placement so the first icon gets offset zero.
        _mutationCount++;
    }

    public void ClearAllMutations()
    {
        // Destroys the children of this object; the counter must be reset with it or new icons
        // would start above empty slots.
        EpicUtils.DestroyAllChildren(this.gameObject);
        _mutationCount = 0;
    }

    private void HandleEvent_GameManager_EndGameCleanup()
    {
        ClearAllMutations();
    }

    private void HandleLoad_NewGame()
    {
        ClearAllMutations();
    }

    private void HandleEvent_Mutation_MutationSelect(Mutation mutation)
    {
        AddMutationToBar(mutation);
    }
}
