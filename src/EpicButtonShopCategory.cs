/*
 * Shop category tab that joins the ShopCategories group and shows a locked look through the
 * animator bool "Alternate".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Epic button shop category.
/// </summary>
public class EpicButtonShopCategory : EpicButton
{
    protected override void Awake()
    {
        base.Awake();
        SetGroup(EpicButton.BtnGroups.ShopCategories);
    }

    public void ToggleLocked(bool locked)
    {
        btnAnimator.SetBool("Alternate", locked);
    }
}
