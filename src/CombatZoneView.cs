/*
 * Scene marker for a combat zone. It positions itself from a CombatZone and draws an editor gizmo.
 */
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using UnityEngine;

public class CombatZoneView : Actor
{
    public string Id;
    public CombatZone Zone;

    /// <summary>
    /// Shared by all instances. Only views nested under another CombatZoneView are added in Init
    /// and removed in Removing; top-level views never appear here.
    /// </summary>
    public static List<CombatZoneView> Zones = new List<CombatZoneView>();    

    public CombatZoneView()
    {

    }

    private Vector3 center;
    public Vector3 Center { get { return center; } }

    public float Orientation { get; set; }

    protected override void Init()
    {
        base.Init();
                
        if (Parent != null)
        {            
            Zones.Add(this);
        }
    }

    public void SetInfo(CombatZone zone, float orientation)
    {
        Zone = zone;
        Orientation = orientation;

        // Grid y maps to world z. For example, position (4, 6) with size 2 puts the view at (4, 0,
        // 6) with its center at (5, 0, 7).
        transform.position = new Vector3(zone.Position.x, 0, zone.Position.y);
        center = new Vector3(transform.position.x + Zone.Size * 0.5f, 0, transform.position.z + Zone.Size * 0.5f);
    }

    protected override void Removing()
    {
        if (Parent != null)
        {
            Zones.Remove(this);
        }
        base.Removing();
    }

    public CombatZoneView Parent
    {
        get { if (transform.parent != null) return transform.parent.GetComponent<CombatZoneView>(); else return null; }
    }

    public void OnDrawGizmos()
    {
        if (Zone != null)
        {
            Gizmos.color = Parent == null ? new Color(1.0f, 0.3f, 0.3f, 0.5f) : new Color(0.3f, 0.3f, 1.0f, 0.5f);
            Gizmos.matrix = Matrix4x4.Scale(new Vector3(1.0f, 0.2f, 1.0f)) * Gizmos.matrix;
            // Size / 2 is integer division, so size 3 draws radius 1. The 0.2 y scale flattens the
            // sphere; it is red for top-level zones and blue for nested ones.
            Gizmos.DrawSphere(new Vector3(Center.x, Center.y + 0.1f, Center.z), (float)(Zone.Size / 2));
        }        
    }
}
