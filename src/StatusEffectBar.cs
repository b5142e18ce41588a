using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of icons, one per status effect of its enemy that has an icon, floating above the enemy.
/// </summary>
public class StatusEffectBar : MonoBehaviour
{
    #region Constants

    private const float Height_Above_Owner = 2.25f;
    private const float Icon_Spacing = 0.5f;

    #endregion

    #region Fields

    private Enemy _owner;
    private List<Image> _icons = new List<Image>();

    #endregion

    #region MonoBehaviour Functions

    void LateUpdate()
    {
        Vector3 ownerPosition = EpicUtils.ConvertWorldPositionToLocal(_owner.transform.position, transform.parent);
        transform.localPosition = new Vector3(ownerPosition.x, ownerPosition.y + Height_Above_Owner, 0f);
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Binds a pooled bar to the enemy it follows.
    /// </summary>
    public void Init(GameObject owner)
    {
        _owner = owner.GetComponent<Enemy>();
    }

    /// <summary>
    /// Shows the icons of the enemy's current effects, centred in a row.
    /// </summary>
    public void DrawIcons()
    {
        List<Sprite> sprites = new List<Sprite>();
        foreach (Enemy.StatusEffect effect in _owner.currentStatusEffects)
        {
            Sprite sprite = StatusEffectManager.instance.GetIconById(effect);
            if (sprite != null)
            {
                sprites.Add(sprite);
            }
        }

        while (_icons.Count < sprites.Count)
        {
            GameObject iconObject = new GameObject("StatusEffectIcon");
            iconObject.transform.SetParent(transform, false);
            _icons.Add(iconObject.AddComponent<Image>());
        }

        for (int i = 0; i < _icons.Count; i++)
        {
            _icons[i].gameObject.SetActive(i < sprites.Count);
            if (i < sprites.Count)
            {
                _icons[i].sprite = sprites[i];
                _icons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((i - (sprites.Count - 1) / 2f) * Icon_Spacing, 0f);
            }
        }
    }

    /// <summary>
    /// Hides every icon and unbinds the bar before it goes back to the pool.
    /// </summary>
    public void Reset()
    {
        foreach (Image icon in _icons)
        {
            icon.gameObject.SetActive(false);
        }
        _owner = null;
    }

    #endregion
}
