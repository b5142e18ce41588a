/*
 * Health heart icon that plays full and empty transitions through animator triggers and tracks the
 * last one in isFull.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health heart.
/// </summary>
public class HealthHeart : MonoBehaviour
{
    public Image healthHeartFullImage;
    public Image healthHeartHalfImage;
    public Image healthHeartEmptyImage;

    Animator _healthHeartAnimator;
    bool _isFull;

    public Animator healthHeartAnimator
    {
        get
        {
            return _healthHeartAnimator;
        }
    }

    public bool isFull
    {
        get
        {
            return _isFull;
        }
    }

    void Awake()
    {
        _isFull = false;
        _healthHeartAnimator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        // Resets on each enable, so a re-enabled heart reports not full until TransitionToFull
        // runs.
        _isFull = false;
    }

    public void TransitionToFull()
    {
        _isFull = true;
        // isFull changes at once, before the triggered animation has played.
        _healthHeartAnimator.SetTrigger("TransitionToFull");
    }

    public void TransitionToEmpty()
    {
        _isFull = false;
        _healthHeartAnimator.SetTrigger("TransitionToEmpty");
    }
}
