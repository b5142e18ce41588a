using UnityEngine;

using GameEnums;

/// <summary>
/// Present in the scene with no behaviour.
/// </summary>
public class SerumsBarUIManager : MonoBehaviour 
{
}
