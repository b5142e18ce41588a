/*
 * Holds Inspector-assigned sprites that other code reaches through the static instance, which is
 * set in Awake.
 */
using UnityEngine;

public class GlobalSpriteManager : MonoBehaviour {

    #region Public Vars
    public Sprite sprite2XBioBits;
    public Sprite spriteBioBits;

    public Sprite spritePlinkSad;
    #endregion Public Vars

    #region Unity Callbacks

    public void Awake() {
        _instance = this;
    }

    #endregion Unity Callbacks

    #region Instance

    public static GlobalSpriteManager instance {
        get { return _instance; }
    }

    private static GlobalSpriteManager _instance;
    #endregion Instance
}
