/*
 * Adds nothing to Gizmo; all its behaviour comes from the base class.
 */
using UnityEngine;

public class GizmoShield : Gizmo
{

}
