/*
 * Controls a town builder that rests on a free builder spot from the town world while idle and
 * moves to a building's work place while it builds. StartConstructing and StopConstructing set or
 * clear the building. PostUpdating polls the building each frame and, when its state name differs
 * from the last one handled, repositions the builder and plays a working or calling-out animation.
 * The held spot is handed back to the town world whenever wandering stops.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Randoms;

public class ConstructorController : TownCharacterController
{
    /// <summary>
    /// Builder spot taken from the town world; null when none is held.
    /// </summary>
    private Transform spot;
    /// <summary>
    /// Last building state handled. It is cleared in StopConstructing, so the next building's state
    /// counts as a change.
    /// </summary>
    private string lastConstructionStateName;
    private FortressItemController constructionTarget;

    protected override string TooltipType
    {
        get { return "Builder"; }
    }

    protected override string TooltipAnchor
    {
        get { return "iconContainer"; }
    }

    public bool Constructing
    {
        get { return constructionTarget != null; }
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// While building, a tap goes to the building's own interaction at a zero position instead of
    /// opening the builder tooltip.
    /// </summary>
    protected override void ShowTooltip()
    {
        if(Constructing)
        {
            constructionTarget.InteractionStrategy.Tap(Vector3.zero);
        }
        else
        {
            base.ShowTooltip();
        }
    }

    public void StartConstructing(FortressItemController building)
    {
        constructionTarget = building;
        StopWandering(false);
    }

    public void StopConstructing()
    {
        constructionTarget = null;
        lastConstructionStateName = null;
        TryGoToIdleSpot();
    }

    /// <summary>
    /// Does nothing while a spot is already held or when there is no town world. The idle clip
    /// starts at a random normalized time.
    /// </summary>
    public void TryGoToIdleSpot()
    {
        if(spot != null || TownWorld == null) 
            return;
        
        spot = TownWorld.GetFreeBuilderSpot();
        SetPosition(spot.position);
        viewController.PlayAnimation("Idle", 0f, 1, RandomUtils.Default.Range(0f, 1f));
        LookAtDirection(Vector3.left, false);
    }

    protected override void StopWandering(bool playIdleAnim)
    {
        base.StopWandering(playIdleAnim);

        if(TownWorld != null && spot != null)
        {
            TownWorld.GetBackBuilderSpot(spot);
        }
        spot = null;
    }

    private void StateChanged()
    {
        StopWandering(false);
        lastConstructionStateName = constructionTarget.CurrentStateName;

        // Upgrading or producing shows the working pose, and a finished upgrade shows calling out
        // while facing left. Any other state ends construction.
        if(constructionTarget.IsUpgrading || constructionTarget.IsProducing)
        {
            LocateInWorkPlace();
            CreateSimpleFX("Dojo_Spawn_Small");
            LookAtPosition(constructionTarget.Center, false);
            viewController.PlayAnimation("Working");
        }
        else if(constructionTarget.IsUpgradeReady)
        {
            LocateInWorkPlace();
            CreateSimpleFX("Dojo_Spawn_Small");
            LookAtDirection(Vector3.left, true);
            viewController.PlayAnimation("CallingOut");
        }
        else
        {
            StopConstructing();
        }
    }

    private void LocateInWorkPlace()
    {
        Transform workPlace = constructionTarget.GetBuilderLocation();
        SetPosition(workPlace.position);
        LookAtPosition(constructionTarget.Center, false);
    }

    private Vector3 GetConstructingPosition()
    {
        return constructionTarget.GetPosition();
    }

    protected override void PostUpdating()
    {
        base.PostUpdating();

        if(constructionTarget == null)
        {
            if(!Wandering)
            {
                TryGoToIdleSpot();
            }
        }
        else if(constructionTarget.Initialized && lastConstructionStateName != constructionTarget.CurrentStateName)
        {
            StateChanged();
        }
    }
}
