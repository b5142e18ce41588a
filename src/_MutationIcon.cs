/*
 * Holds two icon sprites, one for the locked state and one for the max state.
 */
using UnityEngine;

public class _MutationIcon : MonoBehaviour {

  public Sprite iconLocked;
  public Sprite iconMax;

}
