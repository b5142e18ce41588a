/*
 * A BeastWeapon that adds nothing to the base class's behavior.
 */
using UnityEngine;

public class BeastWeaponBlueSlash : BeastWeapon
{
}
