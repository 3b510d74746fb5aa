/*
 * Serializable waypoint data: position, inner flag and connection type.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint
{
    public Vector3 Position;
    public bool HasInner;

    public WaypointsManager.ConnectionType ConnectionType;
}
