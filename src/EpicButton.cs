/*
 * Provides a pointer-driven UI button that reports its state to an Animator and raises delegate
 * events for click, disabled click, pointer down and toggle changes. Pointer callbacks check
 * interactable first, then run the private PointerDown, PointerUp, PointerDisabledClick or
 * PointerClick handlers. A static registry shared by all instances maps each BtnGroups value to
 * its buttons, so a click selects one button and deselects the rest of its group. Subclasses call
 * SetGroup after base.Awake so that the animator is resolved before any toggling. The animator
 * parameters used are the int "State" and the bool "Toggled".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Epic Button.
/// </summary>
public class EpicButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Only Normal, Pressed and Disabled are mapped in SetState; Toggled matches no case there,
    /// because toggling is shown through the "Toggled" bool in SetToggle.
    /// </summary>
    public enum BtnStates
    {
        Normal,
        Pressed,
        Disabled,
        Toggled,
    }

    /// <summary>
    /// Buttons with the same value other than None form a one-of-many selection through
    /// selectedInGroup; with None the selection setter does nothing.
    /// </summary>
    public enum BtnGroups
    {
        None,
        WaveOverMutationOption,
        BeastAvatars,
        Difficulty,
        GameHubTabs,
        ShopCategories,
    }

    public delegate void EpicButtonEvent(EpicButton btn);
    public delegate void EpicToggleEvent(bool toggled);

    public enum IntParams
    {
        ExampleInt,
    }

    public AudioManager.UISoundTypes clickSoundType;
    /// <summary>
    /// When true, a real click on the button already selected in its group still plays the sound
    /// but raises no onClick.
    /// </summary>
    public bool preventClickIfSelected = true;

    [Tooltip("If the button's Animator is not on this gameObject, drag the Animator here")]
    public Animator btnAnimator;

    public bool startDisabled;

    bool _closeTutorialOnPointerDown;
    bool _closeTutorialOnClick;

    BtnGroups _groupId = BtnGroups.None;
    bool _interactable;
    bool _selectedInGroup;
    Animator _animator;
    /// <summary>
    /// Real-time seconds of the last disabled tap that raised onDisabledClick, used to allow at
    /// most one such event per second.
    /// </summary>
    float _timeStampLastDisabledTap;

    /// <summary>
    /// Created in Awake; GetIntParam throws KeyNotFoundException for a key that was never set.
    /// </summary>
    Dictionary<IntParams, int> _intParams;

    /// <summary>
    /// Occurs when on click.
    /// </summary>
    public EpicButtonEvent onClick;

    /// <summary>
    /// Occurs when on disabled click.
    /// </summary>
    public EpicButtonEvent onDisabledClick;

    /// <summary>
    /// Occurs when on pointer down.
    /// </summary>
    public EpicButtonEvent onPointerDown;
    public EpicToggleEvent onToggleChange;

    /// <summary>
    /// Registry shared by every EpicButton, keyed by group; a button is added by SetGroup and
    /// removed when it is destroyed.
    /// </summary>
    static Dictionary<BtnGroups, List<EpicButton>> _btnGroups = new Dictionary<BtnGroups, List<EpicButton>>();

    /// <summary>
    /// Gets the group identifier.
    /// </summary>
    /// <value>The group identifier.</value>
    public BtnGroups groupId
    {
        get
        {
            return _groupId;
        }
    }

    public bool selectedInGroup
    {
        get
        {
            return _selectedInGroup;
        }
        // For true, DeselectAllInGroup clears every member including this one, so this button gets
        // SetToggle(false) and then SetToggle(true); an onToggleChange listener sees false and
        // then true.
        set
        {
            if (groupId == BtnGroups.None)
            {
                return;
            }
            if (value == true)
            {
                DeselectAllInGroup(groupId);
                SetToggle(true);
            }
            else
            {
                SetToggle(false);
            }
            _selectedInGroup = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="EpicButton"/> is interactable.
    /// </summary>
    /// <value><c>true</c> if interactable; otherwise, <c>false</c>.</value>
    public bool interactable
    {
        get
        {
            return _interactable;
        }
        // The flag is stored before the activeSelf check, so on an inactive object the flag
        // changes but the animator keeps its old state and an error is logged.
        set
        {
            _interactable = value;

            if (gameObject.activeSelf == false)
            {
                Debug.LogError("Attempting to set EpicButton " + name + " interactable state but button is disabled!");
                return;
            }

            if (value == true)
            {
                SetState(BtnStates.Normal);
            }
            else
            {
                SetState(BtnStates.Disabled);
            }
        }
    }

    public bool closeTutorialOnPointerDown
    {
        get
        {
            return _closeTutorialOnPointerDown;
        }
        set
        {
            _closeTutorialOnPointerDown = value;
        }
    }

    public bool closeTutorialOnClick
    {
        get
        {
            return _closeTutorialOnClick;
        }
        set
        {
            _closeTutorialOnClick = value;
        }
    }

    /// <summary>
    /// With startDisabled, _interactable keeps its default false and the animator is not touched,
    /// so clicks go to onDisabledClick until interactable is set.
    /// </summary>
    protected virtual void Awake()
    {
        _intParams = new Dictionary<IntParams, int>();

        if (btnAnimator == null)
        {
            _animator = GetComponent<Animator>();
        }
        else
        {
            _animator = btnAnimator;
        }

        if (startDisabled == false)
        {
            interactable = true;
        }
    }

    /// <summary>
    /// For a grouped button this clears the selection, so GetSelectedBtnInGroup no longer returns
    /// it once it is hidden.
    /// </summary>
    void OnDisable()
    {
        selectedInGroup = false;
    }

    /// <summary>
    /// A destroyed button leaves its group.
    /// </summary>
    void OnDestroy()
    {
        if (_groupId != BtnGroups.None)
        {
            // RemoveAll drops every entry of this button, including duplicates left by calling
            // SetGroup more than once with the same group.
            _btnGroups[_groupId].RemoveAll(btn => btn == this);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (interactable == false)
        {
            PointerDisabledClick(eventData);
            return;
        }

        // Sound plays only for real clicks; SimulateClick passes false.
        PointerClick(eventData, true);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (interactable == false)
        {
            return;
        }

        PointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (interactable == false)
        {
            return;
        }

        PointerUp(eventData);
    }

    public void SimulateClick()
    {
        // Skips the interactable check and the sound, and its false last argument lets onClick
        // fire even when the button is already selected.
        PointerClick(null, false, false);
    }

    public void SimulatePointerDown()
    {
        if (interactable)
        {
            // Down and up run in the same call, so the animator ends at state 0 and onPointerDown
            // fires once.
            PointerDown(null);
            PointerUp(null);
        }
    }

    void PointerDown(PointerEventData eventData)
    {
        SetState(BtnStates.Pressed);

        if (_closeTutorialOnPointerDown)
        {
            TutorialUIManager.instance.Close();
            // One-shot: the flag is cleared so later presses do not close the tutorial again.
            _closeTutorialOnPointerDown = false;
        }

        if (onPointerDown != null)
        {
            onPointerDown(this);
        }
    }

    void PointerUp(PointerEventData eventData)
    {
        SetState(BtnStates.Normal);
    }

    void PointerDisabledClick(PointerEventData eventData)
    {
        // Example: a tap at 10.0 s fires; one at 10.6 s is ignored (0.6 is not over 1); one at
        // 11.2 s fires because 1.2 is over 1.
        if (Time.realtimeSinceStartup - _timeStampLastDisabledTap > 1f)
        {
            _timeStampLastDisabledTap = Time.realtimeSinceStartup;

            if (onDisabledClick != null)
            {
                onDisabledClick(this);
            }
        }
    }

    void PointerClick(PointerEventData eventData, bool playSound, bool preventThisClickIfAlreadySelected = true)
    {
        if (playSound)
        {
            AudioManager.instance.PlayUISound(clickSoundType);
        }

        // The sound has already played above, so a blocked click is still heard.
        if (preventClickIfSelected && selectedInGroup && preventThisClickIfAlreadySelected)
        {
            return;
        }

        // For an ungrouped button this setter returns at once, so onClick still fires on every
        // click.
        selectedInGroup = true;

        if (_closeTutorialOnClick)
        {
            TutorialUIManager.instance.Close();
            _closeTutorialOnClick = false;
        }

        if (onClick != null)
        {
            onClick(this);
        }
    }

    public void SetGroup(BtnGroups groupIdParam)
    {
        // The group is registered here on first use; DeselectAllInGroup and GetSelectedBtnInGroup
        // index the registry directly.
        _groupId = groupIdParam;

        if (_btnGroups.ContainsKey(groupIdParam) == false)
        {
            _btnGroups.Add(groupIdParam, new List<EpicButton>());
        }

        _btnGroups[groupIdParam].Add(this);
    }

    /// <summary>
    /// The group must already be registered through SetGroup, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public static void DeselectAllInGroup(BtnGroups groupIdParam)
    {
        List<EpicButton> group = _btnGroups[groupIdParam];
        foreach (EpicButton btn in group)
        {
            btn.selectedInGroup = false;
        }
    }

    public static EpicButton GetSelectedBtnInGroup(BtnGroups groupIdParam)
    {
        // Returns the first selected button in registration order, or null if none is; the same
        // registration precondition applies.
        List<EpicButton> group = _btnGroups[groupIdParam];
        foreach (EpicButton btn in group)
        {
            if (btn.selectedInGroup)
            {
                return btn;
            }
        }
        return null;
    }

    void SetToggle(bool toggled)
    {
        // While the object is inactive in the hierarchy, neither the animator nor onToggleChange
        // is touched.
        if (gameObject.activeInHierarchy == false)
        {
            return;
        }

        if (_animator != null)
        {
            _animator.SetBool("Toggled", toggled);
            // onToggleChange fires only when an animator exists.
            if (onToggleChange != null)
            {
                onToggleChange(toggled);
            }
        }
    }

    void SetState(BtnStates btnState)
    {
        if (_animator == null)
        {
            return;
        }

        // Writes the int "State": 0 for Normal, 1 for Pressed, 2 for Disabled.
        switch (btnState)
        {
            case BtnStates.Normal:
                {
                    _animator.SetInteger("State", 0);
                    break;
                }
            case BtnStates.Pressed:
                {
                    _animator.SetInteger("State", 1);
                    break;
                }
            case BtnStates.Disabled:
                {
                    _animator.SetInteger("State", 2);
                    break;
                }
        }
    }

    public void SetIntParam(IntParams param, int value)
    {
        _intParams[param] = value;
    }

    public int GetIntParam(IntParams param)
    {
        return _intParams[param];
    }
}
