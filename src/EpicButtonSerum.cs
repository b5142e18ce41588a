/*
 * Button for one serum id; its Serum is fetched from SerumManager on every access, and its sprite
 * is read from the assigned Image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Epic button serum.
/// </summary>
public class EpicButtonSerum : EpicButton
{
    public Serum.SerumId serumId;
    public Image imageSerum;
    private Sprite _spriteSerum;

    public Sprite spriteSerum
    {
        get
        {
            return imageSerum.sprite;
        }
    }

    public Serum serum
    {
        get
        {
            return SerumManager.instance.GetSerumById(serumId);
        }
    }

    /// <summary>
    /// Unlike the other subclasses, it joins no group, so a click does not select it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();        
    }
}
