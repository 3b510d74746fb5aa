using UnityEngine;
using Calnorex.Commons.Actors;
using Calnorex.Commons.Events;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Geom;

/// <summary>
/// Controller of an actor of the world (an item, a character, a unit): it holds the actor's view
/// as a child, places the actor on the ground (tile (x, y) is world (x, 0, y)) and keeps the
/// interaction strategy that hands it the player's taps. The view can be swapped for the prefab
/// at another path and put back.
/// </summary>
public class ActorController : UpdateableActor, IActorController
{
    /// <summary>
    /// The animator's "state" values of the buildings: closed and open.
    /// </summary>
    protected const int STATE_IDLE = 0;
    protected const int STATE_OPEN = 1;

    /// <summary>
    /// The anchor of the view shown while the actor is selected.
    /// </summary>
    protected const string SELECTED = "selected";

    /// <summary>
    /// The view the controller shows.
    /// </summary>
    public ActorViewController viewController;

    /// <summary>
    /// The view set before ReplaceView, shown again by ResetView.
    /// </summary>
    private ActorViewController originalView;

    #region Properties

    public InteractionStrategy InteractionStrategy { get; set; }

    public BasicEventManager EventManager { protected get; set; }

    /// <summary>
    /// The offset from the controller's position to the actor's center: the middle of its
    /// footprint.
    /// </summary>
    protected virtual Vector3 CenterOffset
    {
        get { return new Vector3(Width * 0.5f, 0f, Depth * 0.5f); }
    }

    public Vector3 Center
    {
        get { return transform.position + CenterOffset; }
    }

    /// <summary>
    /// The view's "center" anchor, or the controller when the view has none.
    /// </summary>
    public Transform CenterAnchor
    {
        get
        {
            Transform center = viewController != null ? viewController.TryGetAnchor("center") : null;
            return center != null ? center : transform;
        }
    }

    public Transform Anchor
    {
        get { return transform; }
    }

    /// <summary>
    /// Tiles taken along x and z.
    /// </summary>
    public virtual int Width
    {
        get { return 1; }
    }

    public virtual int Depth
    {
        get { return 1; }
    }

    public int X
    {
        get { return GeomUtils.UnitsToIndex(transform.position).x; }
    }

    public int Y
    {
        get { return GeomUtils.UnitsToIndex(transform.position).y; }
    }

    #endregion

    #region Views

    public virtual void SetId(int id)
    {
    }

    /// <summary>
    /// Shows that view in place of the one before, which is removed.
    /// </summary>
    public virtual void SetView(ActorViewController newView)
    {
        SetView(newView, null);
    }

    /// <summary>
    /// Shows that view, scaled by the factor given.
    /// </summary>
    public virtual void SetView(ActorViewController newView, float? scale)
    {
        if (viewController != null && viewController != newView && viewController != originalView)
        {
            viewController.Remove();
        }
        viewController = newView;
        if (newView == null)
        {
            return;
        }
        newView.transform.parent = transform;
        newView.transform.localPosition = Vector3.zero;
        newView.transform.localRotation = Quaternion.identity;
        if (scale.HasValue)
        {
            newView.transform.localScale = Vector3.one * scale.Value;
        }
        if (InteractionStrategy != null && InteractionStrategy.ItemAnimator == null)
        {
            InteractionStrategy.ItemAnimator = newView.GetComponentInChildren<DefaultItemAnimator>(true);
        }
    }

    /// <summary>
    /// Shows the prefab at path instead of the view, which is kept hidden until ResetView.
    /// </summary>
    public void ReplaceView(string path)
    {
        ActorViewController current = viewController;
        GameObject instance = Instantiate(AssetsManager.LoadPrefab<GameObject>(path));
        ActorViewController replacement = instance.GetComponent<ActorViewController>();
        if (replacement == null)
        {
            replacement = instance.AddComponent<ActorViewController>();
        }
        if (originalView == null)
        {
            originalView = current;
        }
        SetView(replacement);
        if (originalView != null)
        {
            originalView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows again the view that ReplaceView hid.
    /// </summary>
    public void ResetView()
    {
        if (originalView == null)
        {
            return;
        }
        ActorViewController view = originalView;
        originalView = null;
        view.gameObject.SetActive(true);
        SetView(view);
    }

    public virtual void SetVisible(bool visible)
    {
        if (viewController != null)
        {
            viewController.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// How near the camera comes when it focuses on the actor.
    /// </summary>
    public virtual float GetTargetZoom()
    {
        return 10f;
    }

    #endregion

    #region Position

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public virtual void SetPosition(Vector3 newPos)
    {
        transform.position = newPos;
    }

    public void SetPosition(TilePosition newPos)
    {
        SetPosition(GeomUtils.TileToPosition(newPos.x, newPos.y, 1f, 1f));
    }

    public void SetPosition(Index2 newPos)
    {
        SetPosition(GeomUtils.TileToPosition(newPos.x, newPos.y, 1f, 1f));
    }

    public virtual void SetLocalPosition(Vector3 newPos)
    {
        transform.localPosition = newPos;
    }

    public void AddPosition(Vector3 newPosition)
    {
        transform.position += newPosition;
    }

    #endregion

    protected override void Removing()
    {
        if (originalView != null)
        {
            originalView.Remove();
            originalView = null;
        }
        base.Removing();
    }
}
