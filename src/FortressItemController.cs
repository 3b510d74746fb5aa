/*
 * Places fortress items at the current TownWorld's stored location instead of any given position.
 * It finds a "builder" anchor, falling back to the item's own transform.
 */
using Calnorex.Game.Facades.Items;

using UnityEngine;

public class FortressItemController : ItemController<GameItemFacade>
{
	protected WorldSwitcher worldSwitcher;

	public virtual string InterestPointKey
	{
		get{ return Id.ToString(); }
	}

	public virtual bool InterestPointIsItemId
	{
		get{ return true; }
	}

	public Transform GetBuilderLocation()
	{
		Transform builder = viewController.TryGetAnchor("builder");
		return builder != null ? builder : base.transform;
	}

	protected override void Init ()
    {
        base.Init ();
        TrySetPosition();
    }

    public override void SetPosition(Vector3 newPos)
    {
        TrySetPosition();
    }

    protected void TrySetPosition()
    {
        if(worldSwitcher == null)
        {
            return;
        }
        // The cast requires the current world to be a TownWorld. A null location leaves the
        // transform unchanged.
        TownWorld world = (TownWorld)worldSwitcher.CurrentWorld;
        var localPos = world.GetItemLocation(Id);
        if(localPos != null)
        {
            base.SetPosition(localPos.position);
            transform.rotation = localPos.rotation;
        }
    }

    public override void SetLocalPosition(Vector3 newPos)
    {

    }
}
