using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An enemy's health bar: it fills to the enemy's share of health and floats above the enemy.
/// </summary>
public class HealthBar : MonoBehaviour
{
    #region Constants

    private const float Height_Above_Owner = 1.5f;

    #endregion

    #region Fields

    // Set by the prefab
#pragma warning disable 0649
    [SerializeField] private Image _imageFill;
#pragma warning restore 0649

    private GameObject _owner;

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
        _owner = owner;
    }

    public void UpdateHealth(float health, float maxHealth)
    {
        _imageFill.fillAmount = health / maxHealth;
    }

    #endregion
}
