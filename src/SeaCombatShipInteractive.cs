/*
 * Ship interactive that reports taps through the OnTap callback when one is set, ignores every
 * other gesture and matches every filter.
 */
using System;
using Calnorex.Commons.Interaction;

public class SeaCombatShipInteractive : Actor, IInteractive
{

    public Action OnTap;

    public SeaCombatShipInteractive()
    {
    }

    public void StartPress(UnityEngine.Vector3 hitPos)
    {
    }

    public void EndPress()
    {
    }

    public void Tap(UnityEngine.Vector3 hitPos)
    {
        if (OnTap != null) { OnTap(); }
    }

    public void PressHeld()
    {
    }

    public void StartSwipe()
    {
    }

    public void Swiping()
    {
    }

    public void EndSwipe()
    {
    }

    public bool MatchFilter(InteractionFilter filter)
    {
        // Returning true means no interaction filter can exclude this ship.
        return true;
    }

    public int SwipeType { get; set; }
}
