/*
 * Base for layout parameter types, holding the screen-fraction offset that
 * Layout.SetupLayoutParams applies.
 */
using UnityEngine;

/// <summary>
/// Layout params.
/// </summary>
public class LayoutParams
{
    Vector2 _offsetPercentOfScreen = Vector2.zero;

    /// <summary>
    /// Protected, so only subclasses create params.
    /// </summary>
    protected LayoutParams()
    {
    }

    public Vector2 offsetPercentOfScreen
    {
        get
        {
            return _offsetPercentOfScreen;
        }
        // Only subclasses can set it; it stays at zero unless they do.
        protected set
        {
            _offsetPercentOfScreen = value;
        }
    }
}
