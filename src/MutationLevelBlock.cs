/*
 * Block that remembers whether it was last set on or off and replays that as an animator trigger
 * each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Mutation level block.
/// </summary>
public class MutationLevelBlock : MonoBehaviour
{
    public GameObject unlockedBlock;
    public GameObject lockedBlock;

    Animator _animator;
    string _savedTrigger;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        // The default "Off" is what OnEnable fires until On is called.
        _savedTrigger = "Off";
    }

    void OnEnable()
    {
        _animator.SetTrigger(_savedTrigger);
    }

    public void On()
    {
        if (_animator.gameObject.activeInHierarchy)
        {
            // The transition plays only while the block is active; either way "On" is saved for
            // the next enable.
            _animator.SetTrigger("TransitionIn");
        }

        _savedTrigger = "On";
    }

    public void Off()
    {
        // Fires nothing now; the "Off" trigger plays on the next OnEnable.
        _savedTrigger = "Off";
    }
}
