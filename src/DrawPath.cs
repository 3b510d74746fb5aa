/*
 * A Unity component that asks the pathfinder manager registered in the shared context for a path
 * from From to To and draws it as white cubes in the scene view. The path is computed in Update
 * only while ComputePath is true, then the flag is cleared. Setting ComputePath back to true
 * recomputes on the next frame. From and To must be set before that frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.PathFinding;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Map.Implementation;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events.Grids;

public class DrawPath : MonoBehaviour
{
    private  Vector3 position;
    private Vector3 size;


    public TilePosition From
    {
        get;
        set;
    }

    public TilePosition To
    {
        get;
        set;
    }

    public bool ComputePath = true;

    
    private bool walkable;
    private AbstractMap map;
    /// <summary>
    /// The last computed path; while it is null, OnDrawGizmos draws nothing.
    /// </summary>
    List<TilePosition> list;

    BasicEventManager BasicEventManager;

    // Use this for initialization
    void Start()
    {
        // Cubes are half a tile wide, so consecutive steps stay visibly separate.
        size = new Vector3(0.5f, 0.5f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (ComputePath)
        {

            PathFinderManager manager = Context.Instance.GetObject<PathFinderManager>("pathfinderManager");
            
            list = manager.FindPath(From, To);
            Debug.Log("Calcular Camino");
            ComputePath = false;
        }
    }

    void OnItemPlaced(object sender, PlaceItemEventArgs e)
    {
        // Clearing the path hides the drawing until ComputePath triggers a new search.
        list = null; 
    }

    void OnDrawGizmos() {
        if (list != null) {
            Gizmos.color = Color.white;
            foreach (TilePosition pos in list)
            {
                // Grid x maps to world X and grid y to world Z, at height 0 and one unit per tile.
                position = new Vector3(pos.x, 0, pos.y);
                Gizmos.DrawCube(position, size);
            }
        }
      
    }
}
