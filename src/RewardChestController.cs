/*
 * Actor for a combat reward chest. SetInfo supplies the scene object, the owning squad and the
 * view, and the chest then waits for Open or a timeout. Updating adds frame time while the chest
 * is not opening, not disappearing and combat is not paused. Past LIVING_SECS it plays the
 * disappear animation. Either animation's end removes the actor, and Removing tells the combat
 * manager.
 */
using Calnorex.Commons.Actors;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;
using Calnorex.Game.Items;

public class RewardChestController : Actor, IActorController, IScreenTargetable
{
    /// <summary>
    /// Seconds of unpaused, unopened display before the chest disappears by itself.
    /// </summary>
    private const float LIVING_SECS = 10f;

    private InterpretSoundEvent interpretSoundEvent;

    private UnityEngine.GameObject chest;
    
    private RewardChestInteractionStrategy strategy;

    private float elapsedTime;
    private bool opening;
    private bool dissapearing;
    
    public override bool RequiresContext { get { return false; } }
    
    public UnityEngine.Vector2 GetScreenPosition(UnityEngine.Vector3 offset)
    {
        UnityEngine.Vector3 screenPos = CameraControllerProxy.Instance.GetController().GetScreenPosition(GetPosition() + offset);
        return screenPos;
    }

    public RewardChestView View { get; private set; }
    public CombatSquad Squad { get; private set; }
    /// <summary>
    /// The squad unit's id, or null while no squad is set.
    /// </summary>
    public int? Id
    {
        get
        {
            return Squad == null ? (int?) null : Squad.SquadUnit.Id;
        }
    }
    
    /// <summary>
    /// Must come before Open and the first Updating tick, because both use Squad without a null
    /// check.
    /// </summary>
    public void SetInfo(UnityEngine.GameObject chest, CombatSquad squad, RewardChestView view)
    {
        this.chest = chest;
        this.Squad = squad;
        this.View = view;
    }
    
    protected override void Init()
    {
        base.Init();
        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
    }
    
    /// <summary>
    /// Setting opening stops the timeout count in Updating. View interaction is turned off while
    /// the open animation plays.
    /// </summary>
    public void Open()
    {
        opening = true;
        View.InteractionEnabled = false;
        View.PlayAnimation("Open", OnDoneOpeningHandler);
        Squad.CombatManager.ChestRewardCollected(Squad);
        interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.OpenChest");

        // The resource reward is shown from an animation event, through the handler found among
        // child objects, rather than at the moment Open runs.
        ItemAnimationEventHandler eventHandler = UnityUtils.GetComponentInChildren<ItemAnimationEventHandler>(gameObject);
        eventHandler.NotifyAnimationEventDelegate = OnChestOpenedAnimation;
    }

    private void OnChestOpenedAnimation()
    {
        Squad.CombatManager.ShowResourceReward(Squad);
    }

    private void OnDoneOpeningHandler()
    {
        Remove();
    }
    
    private void DissapearByTime()
    {
        dissapearing = true;
        View.InteractionEnabled = false;
        View.PlayAnimation("Dissapear", OnDoneDissapearingHandler);
        Squad.CombatManager.ChestRewardDisappeared(Squad);
    }
    
    private void OnDoneDissapearingHandler()
    {
        Remove();
    }

    protected override void Updating()
    {
        base.Updating();

        if (!opening && !dissapearing && !Squad.CombatManager.Paused)
        {
            elapsedTime += UnityEngine.Time.deltaTime;
            if (elapsedTime >= LIVING_SECS)
            {
                DissapearByTime();
            }
        }
    }

    /// <summary>
    /// Skips the combat manager notification when no squad or combat manager is set.
    /// </summary>
    protected override void Removing()
    {
        base.Removing();
        if (Squad != null && Squad.CombatManager != null)
        {
            Squad.CombatManager.ChestRemoved(this);
        }
    }

    public void SetPosition(UnityEngine.Vector3 newPos)
    {
        chest.transform.position = newPos;
    }

    public UnityEngine.Vector3 GetPosition()
    {
        return chest.transform.position;
    }

    /// <summary>
    /// These interface members do nothing or return fixed values. Position is read from and written
    /// to the chest object only.
    /// </summary>
    public void SetView(ActorViewController newView) { }

    public void SetId(int id) {}

    public void SetVisible(bool visible) {}

    public void AddPosition(UnityEngine.Vector3 newPosition) {}

    public void SetPosition(Calnorex.Commons.Models.Grids.TilePosition newPos) {}

    public void SetPosition(Calnorex.Commons.Geometry.Index2 newPos) {}

    public Calnorex.Commons.Events.BasicEventManager EventManager { get; set; }

    public UnityEngine.Vector3 Center { get { return UnityEngine.Vector3.zero; } }

    public UnityEngine.Transform CenterAnchor { get { return null; } }

    public UnityEngine.Transform Anchor { get { return null; } }

    public int Width { get { return 0; } }

    public int Depth { get { return 0; } }

    public int X { get { return 0; } }

    public int Y { get { return 0; } }

    public InteractionStrategy InteractionStrategy
    {
        get { return strategy; }
        // A strategy of any other type is stored as null because of the as cast.
        set { strategy = value as RewardChestInteractionStrategy; }
    }
    bool IActorController.Initialized { get { return Initialized; } }
}
