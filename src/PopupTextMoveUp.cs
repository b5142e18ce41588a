/*
 * Popup that rises 0.25 units after CustomActivate is called and stays still before that.
 */
using UnityEngine;

/// <summary>
/// Popup text move up.
/// </summary>
public class PopupTextMoveUp : Popup
{
    const float MOVE_SPEED = 0.5f;

    bool _active;
    Vector3 _endPosition;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Reset on each enable, so a pooled popup does not move until it is activated again.
        _active = false;
    }

    protected override void Update()
    {
        base.Update();
        if (_active)
        {
            transform.position = Vector3.MoveTowards(transform.position, _endPosition, MOVE_SPEED * Time.deltaTime);
        }
    }

    public override void CustomActivate()
    {
        // The target is set from the position at activation time; at 0.5 units per second it
        // arrives after 0.5 s.
        _endPosition = transform.position + new Vector3(0f, 0.25f, 0f);
        _active = true;
    }
}
