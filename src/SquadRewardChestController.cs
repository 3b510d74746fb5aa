/*
 * Drives a reward chest dropped for a combat squad. Create builds a GameObject holding this
 * controller, its interaction strategy and the chest view from a prefab, then places it at the
 * squad's position. While the combat is not paused, the chest counts scaled time and plays a
 * disappear animation after LIVING_SECS; opening it first stops that timer. Opening tells the
 * squad's CombatManager that the reward was collected, shows the reward on the animation's "open"
 * event, and removes the chest when the animation ends. Either ending notifies the manager through
 * Removing.
 */
using UnityEngine;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Sounds;
using Calnorex.Game.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Services;
using Calnorex.Game.Events;
using Calnorex.Commons.Interaction;
using Calnorex.Game.Models.Units;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Grids;

using Calnorex.Game.Combat;
using Calnorex.Commons.Events;
using Calnorex.Commons.Geometry;

public class SquadRewardChestController : UpdateableActor, IActorController, IScreenTargetable
{
	const float LIVING_SECS = 3.5f;
	private InterpretSoundEvent interpretSoundEvent;
	
	GameObject chest;

    public SquadRewardChestController() : base() { }
    public override bool RequiresContext { get { return false; } }

	public static SquadRewardChestController Create(CombatSquad squad)
	{	
		
		var item = new GameObject();
		item.name = "REWARD CHEST " + squad.Team.ToString() + " " + squad.View.name;
		var restorableObject = UnityUtils.LoadPrefab("GamePrefabs/Combat/RewardChest");
		var view = restorableObject.GetComponent<RewardChestView>();

		var collectRewardComponent = item.AddComponent<SquadRewardChestController>();
		// SetInfo must run before SetPosition below, since SetPosition moves the stored chest
		// object.
		collectRewardComponent.SetInfo(item, view, squad);



		InteractionStrategy strategy = item.AddComponent<SquadRewardChestInteractionStrategy>();
		strategy.Controller = collectRewardComponent;
		// The controller and the strategy reference each other.
		collectRewardComponent.InteractionStrategy = strategy;

		// The view is placed at the world origin while the new item also sits there, so after
		// parenting it rests at the item's origin and follows the item to the squad's position.
		view.SetPosition(Vector3.zero);
		view.transform.parent = item.transform;
		
		item.transform.parent = ItemsRootController.Instance.transform;
		collectRewardComponent.SetPosition(squad.GetPosition());
        // Defender chests face -90 degrees around Y, and chests of any other team face +90.
        item.transform.eulerAngles = new Vector3(0,squad.Team == UnitTeam.Defender? -90: 90,0);
		
		return collectRewardComponent;
	}
	
	public Vector2 GetScreenPosition(Vector3 offset)
	{
		Vector3 screenPosition = CameraControllerProxy.Instance.GetController().GetScreenPosition(this.GetPosition() + offset);
		// The camera's Vector3 converts implicitly to Vector2, dropping z.
		return screenPosition;
	}

	public RewardChestView View {get; private set;}

    public CombatSquad Squad { get; private set; }

    /// <summary>
    /// Null when no squad is set, otherwise the squad unit's id.
    /// </summary>
    public int? Id { get { return Squad == null ? (int?)null : Squad.SquadUnit.Id; } }

	public void SetInfo(GameObject chest, RewardChestView view, CombatSquad squad)
	{
		this.chest = chest;
		this.View = view;
        this.Squad = squad;
	}
	
	protected override void Init()
	{
		base.Init();
		// Open uses this, so Init must have run before the chest is opened.
		this.interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
	}

    bool opening;
    public void Open()
    {
        // Setting opening stops the lifetime timer in Updating.
        this.opening = true;
        this.View.InteractionEnabled = false;
        this.View.PlayAnimation("Open", this.OnDoneOpeningHandler);

        // The manager is told at once; the reward itself is shown later, on the animation event.
        this.Squad.CombatManager.ChestRewardCollected(this.Squad);

        this.interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.OpenChest");
		ItemAnimationEventHandler itemEventHandler = UnityUtils.GetComponentInChildren<ItemAnimationEventHandler>(this.gameObject);
		// Routes the chest model's animation events to OnChestAnimationEvent, where only "open" is
		// acted on.
		itemEventHandler.NotifyAnimationEventDelegate = this.OnChestAnimationEvent;
	}

    private void OnChestAnimationEvent(string eventName)
    {
        if (eventName == "open")
        {
            this.OnChestOpenedAnimation();
        }
    }

    private void OnChestOpenedAnimation()
    {
        this.Squad.CombatManager.ShowSquadReward(this.Squad);
    }

    private void OnDoneOpeningHandler()
    {
        this.Remove();
    }

    
    bool disappearing;
    private void DisappearByTime()
    {
        // Setting disappearing keeps Updating from calling this again.
        this.disappearing = true;
        this.View.InteractionEnabled = false;
        this.View.PlayAnimation("Disappear", this.OnDoneDisappearingHandler);
        this.Squad.CombatManager.ChestRewardDisappeared(this.Squad);
    }

    private void OnDoneDisappearingHandler()
    {
        this.Remove();
    }

    float elapsedTime = 0;
    protected override void Updating()
    {
        base.Updating();

        // Time stops while the chest is opening or disappearing or the combat is paused. For
        // example, with 1 s shown and then a 2 s pause, the chest disappears after 2.5 s more of
        // unpaused time.
        if(!opening && !disappearing && !this.Squad.CombatManager.Paused)
        {
            this.elapsedTime += Time.deltaTime;

            if (this.elapsedTime >= LIVING_SECS)
            {
                DisappearByTime();
            }
        }
    }

    protected override void Removing()
    {
        base.Removing();

        // Guards against a chest removed without a squad or manager set.
        if (this.Squad != null && this.Squad.CombatManager != null)
        {
            this.Squad.CombatManager.ChestRemoved(this);
        }
    }

	public void SetPosition(Vector3 newPos)
	{
		this.chest.transform.position = newPos;
	}
	

	public Vector3 GetPosition()
	{
		return this.chest.transform.position;
	}
	

	public void SetView(ActorViewController newView)
	{

	}
	

	public void SetId(int id)
	{

	}
	

	public void SetVisible(bool visible)
	{

	}
	

	public void AddPosition(Vector3 newPosition)
	{

	}
	

	public void SetPosition(Calnorex.Commons.Models.Grids.TilePosition newPos)
	{

	}
	

	public void SetPosition(Calnorex.Commons.Geometry.Index2 newPos)
	{

	}
	

	public BasicEventManager EventManager { get; set; }
	

	public Vector3 Center { get { return Vector3.zero; } }
	

	public Transform CenterAnchor { get { return null; } }
	

	public Transform Anchor { get { return null; } }
	

	public int Width { get { return 0; } }
	

	public int Depth { get { return 0; } }
	

	public int X { get { return 0; } }
	

	public int Y { get { return 0; } }
	
SquadRewardChestInteractionStrategy strategy;
	public InteractionStrategy InteractionStrategy 
	{ 
		get { 
			return this.strategy; 
		}
		set{
			// A value of any other InteractionStrategy type is stored as null through the as cast.
			this.strategy = value as SquadRewardChestInteractionStrategy;
		} 
	}
	

	/// <summary>
	/// Explicit interface member that exposes the base actor's Initialized.
	/// </summary>
	bool IActorController.Initialized
	{
		get { return this.Initialized; }
	}
	
}
