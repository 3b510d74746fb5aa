/*
 * Base Unity actor for a map territory: it looks up a center anchor on Init, lazily resolves the
 * map facade and task manager from the shared context, and derives its visibility from a map
 * snapshot by its Code. Most state and task hooks are empty or return null, leaving subclasses to
 * override them.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;

public class TerritoryController : Actor
{
    protected ViewAnchor CenterAnchor { get; set; }
    public ContinentDefinition ContinentDefinition;
    public IEnumerable<MissionDefinition> Missions;
    public int Code;
    public virtual Vector3 Center
    {
        // Falls back to the world origin when no center anchor was found on Init.
        get { return (CenterAnchor != null ? CenterAnchor.transform.position : Vector3.zero); }
    }
    public MapManager mapManager;

    protected MapFacade MapFacade
    {
        get
        {
            // Resolved by name on first access and cached, so later reads skip the context lookup;
            // the task manager below works the same way.
            if (mapFacade == null)
            {
                mapFacade = Context.Instance.GetObject<MapFacade>("mapFacade");
            }
            return mapFacade;
        }
    }
    private MapFacade mapFacade;

    protected TaskConfiguredManager TaskManager
    {
        get
        {
            if (taskManager == null)
            {
                taskManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
            }
            return taskManager;
        }
    }
    private TaskConfiguredManager taskManager;
    /// <summary>
    /// Indicates that this {@link Actor} requires a context to be created.
    /// </summary>
    /// <returns>True if an actor requires context, false otherwise.</returns>
    public override bool RequiresContext
    {
        get { return false; }
    }

    protected bool IsVisible { get; set; }

    public bool Visible
    {
		get { return IsVisible; }
    }

    protected MapSnapshot mapSnapshot;
    protected MapVariation mapVariation;

    #region Inherit

    protected override void Init()
    {
        base.Init();
        CenterAnchor = UnityUtils.GetComponentByName<ViewAnchor>(gameObject, "center");
    }

    public virtual void TransformToState(bool activate)
    {
    }

    public virtual ITask UpdateVisible(bool visible)
    {
        return null;
    }

    protected virtual ITask TransformTo()
    {
        return null;
    }

    /// <summary>
    /// Code must be set before this call, because visibility is looked up in the snapshot by that
    /// code.
    /// </summary>
    public virtual void SetState(MapSnapshot snapShot, MapVariation mapVariation)
    {
        mapSnapshot = snapShot;
        this.mapVariation = mapVariation;
        IsVisible = snapShot.IsTerritoryVisible(Code);
    }

    protected virtual void ConfigureTerrainState()
    {
    }

    protected virtual float GetCameraSpeed()
    {
        return 35f;
    }

    protected override void Removing()
    {
        // Stops coroutines started on this component before the base removal, so none keep running
        // against a removed territory.
        StopAllCoroutines();
        base.Removing();
    }
    #endregion
}
