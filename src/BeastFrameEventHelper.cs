/*
 * Passes animation events from this object to the assigned Beast; beast must be set, or each event
 * throws a null reference.
 */
using UnityEngine;

public class BeastFrameEventHelper : MonoBehaviour
{
    public Beast beast;

    public void FrameEventPowerEndOfTimeline()
    {
        beast.FrameEventPowerEndOfTimeline();
    }

    public void FrameEventCreateWeapon()
    {
        beast.FrameEventCreateWeapon();
    }

    // All Powers //

    public void FrameEventPower1()
    {
        beast.FrameEventPower1();
    }

    public void FrameEventPower2()
    {
        beast.FrameEventPower2();    
    }
}
