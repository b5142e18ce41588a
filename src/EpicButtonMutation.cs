/*
 * Button holding an optional Mutation reference that callers set and read, and that joins the
 * WaveOverMutationOption group in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Epic button mutation.
/// </summary>
public class EpicButtonMutation : EpicButton
{
    Mutation _mutationParam;

    protected override void Awake()
    {
        base.Awake();

        // Starts every instance with no mutation until SetMutationParam is called.
        _mutationParam = null;

        SetGroup(BtnGroups.WaveOverMutationOption);
    }

    public void SetMutationParam(Mutation value)
    {
        _mutationParam = value;
    }

    public Mutation GetMutationParam()
    {
        return _mutationParam;
    }
}
