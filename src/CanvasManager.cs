using UnityEngine;

/// <summary>
/// Holds the scene's canvases that other managers need.
/// </summary>
public class CanvasManager : MonoBehaviour
{
    #region Public Variables

    /// <summary>
    /// The canvas of the "Canvas4" sorting layer, where the beast-select preview is drawn.
    /// </summary>
    public Canvas canvas4;

    #endregion Public Variables

    #region Private Variables

    static CanvasManager _instance;
    public static CanvasManager instance { get { return _instance; } }

    #endregion Private Variables

    #region Unity Functions

    void Awake()
    {
        _instance = this;
    }

    #endregion Unity Functions
}
