/*
 * A reward chest actor that is assembled around a loaded RewardChestView, placed under the items
 * root and removed from play when one of its animations finishes. Create links the controller, the
 * view and a BasicRewardChestInteractionStrategy in both directions. Open plays the open animation
 * and sound, and listens for animation events that set Opened and Left. When the
 * timed-disappearance flag is set, Updating adds up unpaused time and starts the disappear
 * animation at the time limit. Both animation-completion callbacks end in Remove.
 */
using System.Collections.Generic;

using UnityEngine;
using Calnorex.Game.Combat;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;

using Calnorex.Commons.Sounds;
using Calnorex.Commons.Facades.Items;
using Calnorex.Game.Items;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Actors;

public class BasicRewardChestController : UpdateableActor, IActorController, IScreenTargetable
{
    /// <summary>
    /// Seconds of unpaused time the chest waits before it starts disappearing on its own; for
    /// example, at a steady 0.016 s per frame the limit is reached after 625 frames.
    /// </summary>
    private readonly float LIVING_SECS = 10f;

    /// <summary>
    /// The root object made by Create. SetPosition and GetPosition act on it, and the view is
    /// parented under it, so moving it moves the view too.
    /// </summary>
    GameObject chest;

    BasicRewardChestInteractionStrategy strategy;

    public RewardChestView View { get; private set; }
    public List<ItemInfo> Rewards { get; private set; }
    /// <summary>
    /// Becomes true only when the chest animation raises its "open" event, not when Open is called.
    /// </summary>
    public bool Opened { get; private set; }

    /// <summary>
    /// Set by the "out" animation event during the open animation.
    /// </summary>
    public bool Left { get; private set; }

    InterpretSoundEvent interpretSoundEvent;
    CombatManager combatManager;

    float elapsedTime;
    bool opening;
    bool disappearing;
    /// <summary>
    /// Updating runs the living timer only while this is true.
    /// </summary>
    bool disappearByTime;

    public override bool RequiresContext
    {
        get { return false; }
    }

    /// <summary>
    /// Builds an empty root, takes the RewardChestView from the loaded prefab, and adds the
    /// controller and interaction strategy as components of the root. The order of the steps
    /// matters: SetInfo must run before SetPosition, because SetPosition moves the stored root.
    /// </summary>
    public static BasicRewardChestController Create(string prefabPath, List<ItemInfo> rewards, Vector3 position, Vector3 orientation)
	{
        var gameObject = new GameObject();
        gameObject.name = "BigRewardChest";

        var prefab = UnityUtils.LoadPrefab(prefabPath);

        var view = prefab.GetComponent<RewardChestView>();

        var controller = gameObject.AddComponent<BasicRewardChestController>();
        controller.Opened = false;
        controller.SetInfo(gameObject, view, rewards);

        var interactionStrategy = gameObject.AddComponent<BasicRewardChestInteractionStrategy>();
        interactionStrategy.Controller = controller;
        // The setter keeps the value only as a BasicRewardChestInteractionStrategy, so any other
        // strategy type would be stored as null.
        controller.InteractionStrategy = interactionStrategy;

        // The root is still at the origin at this point, so a view placed at zero and then
        // parented ends up at the root's local origin. When the root is moved later, the view
        // follows it to the target position.
        view.SetPosition(Vector3.zero);
        view.transform.parent = gameObject.transform;

        
        gameObject.transform.parent = ItemsRootController.Instance.transform;

        controller.SetPosition(position);
        gameObject.transform.eulerAngles = orientation;

        return controller;
	}

    /// <summary>
    /// Projects the root's world position plus the offset through the active camera controller.
    /// </summary>
    public Vector2 GetScreenPosition(Vector3 offset)
    {
        Vector3 result = CameraControllerProxy.Instance.GetController().GetScreenPosition(GetPosition() + offset);
        return result;
    }

    public void SetInfo(GameObject chest, RewardChestView view, List<ItemInfo> rewards)
    {
        this.chest = chest;
        View = view;
        Rewards = rewards;
    }

    /// <summary>
    /// The combat manager is optional. It stays null when the context has no registered combat
    /// manager, and Updating then treats combat as never paused.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        combatManager = Context.Instance.GetObjectOrDefault<CombatManager>("combatManager", null);
    }

    /// <summary>
    /// Setting opening stops the living timer, and disabling interaction stops the view from taking
    /// further input. When the "Open" animation completes, its callback removes the chest.
    /// </summary>
    public void Open()
    {
        opening = true;

        View.InteractionEnabled = false;
        View.PlayAnimation("Open", OnDoneOpeningHandler);

        interpretSoundEvent.NotifyEvent("Fx", "Combat.UI.OpenChest");

        // The handler is looked up among this object's children. It reports the "open" and "out"
        // event names that OnChestAnimationEvent turns into flags.
        var eventHandler = UnityUtils.GetComponentInChildren<ItemAnimationEventHandler>(gameObject);
        eventHandler.NotifyAnimationEventDelegate = OnChestAnimationEvent;

    }

    /// <summary>
    /// Any event name other than "open" or "out" is ignored.
    /// </summary>
    private void OnChestAnimationEvent(string eventName)
    {
        switch (eventName)
        {
            case "open":
                Opened = true;
                break;
            case "out":
                Left = true;
                break;
        }
    }

    private void OnDoneOpeningHandler()
    {
        Remove();
    }

    /// <summary>
    /// Setting disappearing keeps Updating from calling this again while the disappear animation
    /// plays.
    /// </summary>
    private void DisappearByTime()
    {
        disappearing = true;

        View.InteractionEnabled = false;
        View.PlayAnimation("Disappear", OnDoneDisappearingHandler);
    }

    private void OnDoneDisappearingHandler()
    {
        Remove();
    }

    protected override void Updating()
    {
        base.Updating();

        // The timer advances only when timed disappearance is enabled and the chest is neither
        // opening nor already disappearing. Combat must also be unpaused, or there must be no
        // combat manager.
        if (disappearByTime
            && !opening
            && !disappearing)
        {
            if (combatManager == null || !combatManager.Paused)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime >= LIVING_SECS)
                {
                    DisappearByTime();
                }
            }
        }
    }

    #region Actor

    public void SetPosition(Vector3 newPos)
    {
        chest.transform.position = newPos;
    }

    public Vector3 GetPosition()
    {
        return chest.transform.position;
    }

    #region Empty Implementation
    /// <summary>
    /// These interface members have no effect or return zero or null values. Placement works only
    /// through the Vector3 overload of SetPosition.
    /// </summary>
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

    public void SetPosition(Index2 newPos)
    {
    }

    public BasicEventManager EventManager { get; set; }

    public Vector3 Center
    {
        get { return Vector3.zero; }
    }

    public Transform CenterAnchor
    {
        get { return null; }
    }

    public Transform Anchor
    {
        get { return null; }
    }

    public int Width
    {
        get { return 0; }
    }

    public int Depth
    {
        get { return 0; }
    }

    public int X
    {
        get { return 0; }
    }

    public int Y
    {
        get { return 0; }
    }
    #endregion

    public Calnorex.Commons.Interaction.InteractionStrategy InteractionStrategy
    {
        get { return strategy; }
        set { strategy = value as BasicRewardChestInteractionStrategy; }
    }

    /// <summary>
    /// Explicit interface member that reports the base actor's Initialized value.
    /// </summary>
    bool IActorController.Initialized
    {
        get { return Initialized; }
    }

    #endregion
}
