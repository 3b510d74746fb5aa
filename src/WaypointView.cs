/*
 * A scene actor for a waypoint, whose Position is its transform's world position. Outers links it
 * to other waypoints, and GetRandomOuter picks one of them by a random index.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Randoms;

public class WaypointView : Actor
{
    public string Id;
    public string GroupId;

    [HideInInspector]
    public bool HasInner;
    [HideInInspector]
    public WaypointsManager.ConnectionType ConnectionType;
    
    public List<WaypointView> Outers;

    [HideInInspector]
    public Color GizmoColor = Color.red;
    [HideInInspector]
    public float GizmoSize = 1f;
    
    public override bool RequiresContext { get { return false; } }

    public Vector3 Position
    {
        get { return transform.position; }
        // Setting the position moves the GameObject itself.
        set { transform.position = value; }
    }

    public WaypointView GetRandomOuter()
    {
        // Returns null when Outers is null or empty, so callers must handle a dead end.
        if (Outers != null && Outers.Count > 0)
        {
            var rnd = RandomUtils.Default.Range(0, Outers.Count);
            return Outers[rnd];
        }
        return null;
    }
}
