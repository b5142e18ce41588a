/*
 * Settings object for one popup. Popup.SetParams reads the message, position, delay, duration,
 * real-time flag and fade settings, and the constructor fills in defaults. The size fractions
 * match the form Popup.SetSize takes; type and loader are categories the popup itself does not
 * read.
 */
using UnityEngine;

/// <summary>
/// Popup parameters.
/// </summary>
public class PopupParams
{
    public enum PopupType
    {
        Score = 0,
        /// <summary>
        /// The explicit 2 shifts the values that follow: TextOnBackground is 3, Damage 4, and
        /// TextYellow 9.
        /// </summary>
        Text = 2,
        TextOnBackground,
        Damage,
        Critical,
        Rampage,
        ScrapBonus,
        PauseCountdown,
        TextYellow
    }

    public enum PopupLoader
    {
        Normal,
        High
    }

    string _msg;
    Vector3 _worldPosition;
    /// <summary>
    /// Fractions of screen size; the default 0.1 is a tenth of the width or height.
    /// </summary>
    float _percentOfScreenWidth;
    float _percentOfScreenHeight;
    float _durationSeconds;
    float _startDelay;
    PopupType _popupType;
    bool _fadeOut;
    float _fadeOutDuration;
    /// <summary>
    /// When true, Popup advances time by unscaled delta, so the popup keeps counting while the game
    /// time scale is changed.
    /// </summary>
    bool _useRealTime;
    PopupLoader _popupLoader;

    public string msg
    {
        get
        {
            return _msg;
        }
        set
        {
            _msg = value;
        }
    }

    public Vector3 worldPosition
    {
        get
        {
            return _worldPosition;
        }
        set
        {
            _worldPosition = value;
        }
    }

    public float percentOfScreenWidth
    {
        get
        {
            return _percentOfScreenWidth;
        }
        set
        {
            _percentOfScreenWidth = value;
        }
    }

    public float percentOfScreenHeight
    {
        get
        {
            return _percentOfScreenHeight;
        }
        set
        {
            _percentOfScreenHeight = value;
        }
    }

    public float durationSeconds
    {
        get
        {
            return _durationSeconds;
        }
        set
        {
            _durationSeconds = value;
        }
    }

    public float startDelay
    {
        get
        {
            return _startDelay;
        }
        set
        {
            _startDelay = value;
        }
    }

    public PopupType popupType
    {
        get
        {
            return _popupType;
        }
        set
        {
            _popupType = value;
        }
    }

    public bool useRealTime
    {
        get
        {
            return _useRealTime;
        }
        set
        {
            _useRealTime = value;
        }
    }

    public bool fadeOut
    {
        get
        {
            return _fadeOut;
        }
        set
        {
            _fadeOut = value;
        }
    }

    public float fadeOutDuration
    {
        get
        {
            return _fadeOutDuration;
        }
        set
        {
            _fadeOutDuration = value;
        }
    }

    public PopupLoader popupLoader
    {
        get
        {
            return _popupLoader;
        }
        set
        {
            _popupLoader = value;
        }
    }

    public PopupParams()
    {
        _msg = string.Empty;
        _worldPosition = Vector3.zero;
        _percentOfScreenWidth = 0.1f;
        _percentOfScreenHeight = 0.1f;
        // The default lasts 2 seconds of scaled time, with no start delay, since _startDelay is
        // left at 0.
        _durationSeconds = 2f;
        _popupType = PopupType.Text;
        // Fading is off by default, so the popup disappears at once when its duration ends.
        _fadeOut = false;
        _fadeOutDuration = 0f;
        _useRealTime = false;
        _popupLoader = PopupParams.PopupLoader.Normal;
    }
}
