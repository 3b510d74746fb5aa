using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Actors;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Sounds;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Users;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Utils.Geom;
using Calnorex.Commons.Utils.Reflection;

/// <summary>
/// Controller for one placed item: a fresh instance has Id -1 until SetId, and the item is only
/// configured once both an Id of zero or more is set and Init has run, whichever comes last.
/// </summary>
public class ItemController<T> : ActorController, IItemController where T : GameItemFacade
{
    public ItemController()
    {
        Id = -1;
    }

    /// <summary>
    ///  Gets a value indicating whether this instance requires context.
    /// </summary>
    /// <value>
    ///  <c>true</c> if this instance requires context; otherwise, <c>false</c>.
    /// </value>
    public override bool RequiresContext
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    ///  Gets or sets the facade.
    /// </summary>
    /// <value>
    ///  The facade.
    /// </value>
    public T Facade
    {
        protected get;
        set;
    }

    /// <summary>
    ///  Gets or sets the task manager.
    /// </summary>
    /// <value>
    ///  The task manager.
    /// </value>
    public TaskManager TaskManager
    {
        protected get;
        set;
    }

    /// <summary>
    ///  Is ViewFactory component
    /// </summary>
    public ItemViewFactory ItemViewFactory
    {
        protected get;
        set;
    }

    protected FiniteStateMachine fsm;

    /// <summary>
    /// Gets type of item, id from data base
    /// </summary>
    public int Id
    {
        get;
        protected set;
    }

    /// <summary>
    /// Gets type of item, id from data base
    /// </summary>
    public int Code
    {
        get
        {
            return Facade.GetItemCode(Id);
        }
    }

    /// <summary>
    /// Gets the item name.
    /// </summary>
    public string ItemName
    {
        get
        {
            return Facade.GetViewDefinitionById(Id).Name;
        }
    }

    /// <summary>
    /// Gets the item level.
    /// </summary>
    public int ItemLevel
    {
        get
        {
            return Facade.GetViewDefinitionById(Id).Level;
        }
    }

    /// <summary>
    /// Gets the icon name.
    /// </summary>
    public string ItemIcon
    {
        get
        {
            return Facade.GetViewDefinitionById(Id).IconName;
        }
    }

    /// <summary>
    /// gets the id of the info window for the item, needs to be overriden by the specific controller
    /// </summary>
    public virtual string InfoId
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// gets the default animator
    /// </summary>
    protected DefaultItemAnimator itemAnimator
    {
        get
        {
            return InteractionStrategy.ItemAnimator;
        }
    }

    protected bool isReadyForAction;

    /// <summary>
    /// Gets the name of the current state.
    /// </summary>
    /// <value>
    /// The name of the current state.
    /// </value>
    public string CurrentStateName
    {
        get
        {
            // Reports "NONE" before the FSM exists or has a state, so the Is* checks below read
            // false instead of throwing.
            return fsm != null && fsm.CurrentState != null ? fsm.CurrentState.Name : "NONE";
        }
    }

    protected string stateParameter;

    /// <summary>
    /// gets if the item is movable from the backend
    /// </summary>
    public virtual bool IsMovable
    {
        get
        {
            return Facade.IsMovable(this.Id);
        }
    }

    /// <summary>
    /// Return true if the item is accelerable
    /// </summary>
    public virtual bool IsAccelerable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Return true if the item is accelerable by ads
    /// </summary>
    public virtual bool IsAccelerableByAds
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// gets if the item is enterable from the backend
    /// </summary>
    public virtual bool IsEnterable
    {
        get
        {
            return Facade.IsEnterable(this.Id);
        }
    }

    /// <summary>
    /// gets if the item is informable from the backend
    /// </summary>
    public virtual bool IsInformable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// gets if the item is producer
    /// </summary>
    public virtual bool IsProducer
    {
        get
        {
            // Uses a like-match on the state name, so suffixed states such as "Producing-x" also
            // count as producing.
            return Facade.HasStateLike(Id, "Producing");
        }
    }

    /// <summary>
    /// gets if the item is upgradeable
    /// </summary>
    public virtual bool IsUpgradeable
    {
        get
        {
            // Either a backend "Upgrading" state or an "upgrade" action on the definition is
            // enough.
            return Facade.HasState(this.Id, "Upgrading") || Facade.HasAction(Facade.GetItemDefinition(this.Code), "upgrade");
        }
    }

    /// <summary>
    /// Gets a value indicating whether item in upgrade state.
    /// </summary>
    public virtual bool InUpgradeState
    {
        get
        {
            return Facade.HasActionState(Id, "upgrade");
        }
    }

    /// <summary>
    /// gets item can upgrade in local and backend states. All constraints.
    /// </summary>
    public virtual bool CanUpgrade
    {
        get
        {
            return Facade.CanInteract(Id, "upgrade").Success;
        }
    }

    /// <summary>
    /// gets if item can enter
    /// </summary>
    public virtual bool CanEnter
    { 
        get
        {
            // Entering is blocked while producing or upgrading.
            return !this.IsProducing && !this.IsUpgrading;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can accelerate.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance can accelerate; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanAccelerate
    {
        get
        {
            return this.IsUpgrading || this.IsProducing;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can activate.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance can activate; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanActivate
    {
        get
        {
            return this.IsReady || this.IsUpgradeReady;
        }
    }

    /// <summary>
    /// gets if item is in waiting state
    /// </summary>
    public bool IsWaiting
    {
        get
        {
            return this.CurrentStateName == "Waiting";
        }
    }

    /// <summary>
    /// Gets a value indicating whether is producing.
    /// </summary>
    public virtual bool IsProducing
    {
        get
        {
            // Prefix match, because state names can carry a "-parameter" suffix that CreateFSM
            // splits off.
            return this.CurrentStateName.StartsWith("Producing");
        }
    }

    /// <summary>
    /// Gets a value indicating whether is ready.
    /// </summary>
    public virtual bool IsReady
    {
        get
        {
            return this.CurrentStateName.StartsWith("Ready");
        }
    }

    /// <summary>
    /// gets if item is in upgrading state
    /// </summary>
    public bool IsUpgrading
    {
        get
        {
            // Exact match: a suffixed "Upgrading-x" state would not count here.
            return this.CurrentStateName == "Upgrading";
        }
    }

    /// <summary>
    /// gets item can upgrade in local state
    /// </summary>
    public bool IsUpgradeReady
    {
        get
        {
            return this.CurrentStateName == "UpgradeReady";
        }
    }

    /// <summary>
    /// Gets the upgrading total time.
    /// </summary>
    /// <value>
    /// The upgrading total time.
    /// </value>
    public virtual int UpgradingTotalTime
    {
        get;
        protected set;
    }

    /// <summary>
    /// Gets the producing total time.
    /// </summary>
    /// <value>
    /// The producing total time.
    /// </value>
    public virtual int ProducingTotalTime
    {
        get;
        protected set;
    }

    /// <summary>
    /// Gets the state elapsed time.
    /// </summary>
    /// <value>
    /// The state elapsed time.
    /// </value>
    public int StateElapsedTime
    {
        get
        {
            return Facade.StateElapsedTime(Id);
        }
    }

    /// <summary>
    /// Maps a state id to the text after the dash in its name, filled by CreateFSM; states without
    /// a dash have no entry.
    /// </summary>
    private Dictionary<int, string> statesParameter = new Dictionary<int, string>();

    /// <summary>
    /// Gets the localization object used to replace keys in the localization file
    /// </summary>
    /// <value>
    /// A dictionary that maps the keys to use in localized strings to values
    /// </value>
    public virtual Dictionary<string, object> LocReplaceObj
    {
        get
        {
            return null;
        }
    }

    public virtual Dictionary<string, object> ContextLocalizationObject
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Sets the identifier.
    /// </summary>
    /// <param name='id'>
    /// identifier.
    /// </param>
    public override void SetId(int id)
    {
        Id = id;

        //if the controller has already been initializated, configure the item
        if (this.initialized)
        {
            ItemConfigured();
        }
    }

    /// <summary>
    /// Called when the id is set to configure the item
    /// </summary>
    protected virtual void ItemConfigured()
    {
        //configure the times if needed
        if (this.IsUpgradeable)
        {
            // Total times are only read for item kinds that have that state; otherwise they stay
            // 0.
            this.UpgradingTotalTime = Facade.StateTransitionTimeById(this.Id, "Upgrading");
        }

        if (this.IsProducer)
        {
            this.ProducingTotalTime = Facade.StateTransitionTimeById(this.Id, "Producing");
        }

        // Registers the controller before the FSM is built; DeleteItem undoes the registration.
        ItemControllersMap.Instance.AddItemController(this.Id, this);
        this.CreateFSM(this.Id);
    }

    /// <summary>
    /// Gets the current accelerate cost.
    /// </summary>
    /// <returns>
    /// The accelerate cost.
    /// </returns>
    public int GetCurrentAccelerateCost()
    {
        return Facade.GetSpeedUpCost(this.Id, "accelerate");
    }

    #region IItem

    /// <summary>
    /// Gets the tile position.
    /// </summary>
    /// <returns>
    /// The tile position.
    /// </returns>
    public TilePosition GetTilePosition()
    {
        // Before an Id is assigned, the tile is derived from the transform's world position
        // instead of the backend item.
        return this.Id >= 0 ? Facade.GetItem(Id).Position : new TilePosition(GeomUtils.UnitsToIndex(transform.position));
    }

    /// <summary>
    /// Gets the position index.
    /// </summary>
    /// <returns>
    /// The position index.
    /// </returns>
    public Index2 GetPositionIndex()
    {
        return GeomUtils.UnitsToIndex(transform.position);
    }

    /// <summary>
    /// Width
    /// </summary>
    public override int Width
    {
        get
        {
            return Facade.GetItemWidthById(Id);
        }
    }

    /// <summary>
    /// Depth
    /// </summary>
    public override int Depth
    {
        get
        {
            return Facade.GetItemLengthById(Id);
        }
    }

    /// <summary>
    /// Height
    /// </summary>
    public virtual int Height
    {
        get
        {
            return Facade.GetViewDefinitionById(Id).GetHeight(Id);
        }
    }

    #endregion

    /// <summary>
    /// Determines whether this instance can be place at the specified x y.
    /// </summary>
    /// <param name="itemCode">Item code.</param>
    /// <param name="x">x.</param>
    /// <param name="y">y.</param>
    public bool CanBePlaceAt(int itemCode, int x, int y)
    {
        return Facade.CanPlaceItemAt(itemCode, new TilePosition(x, y));
    }

    /// <summary>
    /// Determines whether this instance can move item to the specified position.
    /// </summary>
    /// <param name="position">Position.</param>
    public bool CanMoveItemTo(Index2 position)
    {
        return Facade.CanMoveItemTo(this.Id, new TilePosition(position));
    }

    /// <summary>
    /// Move to the specified position.
    /// </summary>
    /// <param name='position'>
    /// Position.
    /// </param>
    public virtual bool MoveTo(Index2 position)
    {
        return Facade.MoveItemTo(this.Id, new TilePosition(position));
    }

    private bool transformed;

    protected int transformedCode;

    /// <summary>
    /// Called when the item is created by an event of transformation from other item.
    /// </summary>
    /// <param name='code'>
    /// Code.
    /// </param>
    public virtual void TransformedFrom(int code)
    {
        this.transformedCode = code;
    }

    /// <summary>
    /// Select this item.
    /// </summary>
    public virtual void Select()
    {
        IsSelected = true;

        ViewDefinition itemDefinition = Facade.GetViewDefinitionById(Id);
        Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Commons.Sounds.InterpretSoundEvent>("interpretSoundEvent").NotifyEvent("Select", itemDefinition.Code, itemDefinition.Tags);
    }

    protected bool IsSelected = false;

    /// <summary>
    /// Unselect this item.
    /// </summary>
    public virtual void Unselect()
    {
        IsSelected = false;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        // An Id of -1 means SetId has not run yet; SetId will configure the item later.
        if (this.Id >= 0)
        {
            ItemConfigured();
        }
       
    }

    /// <summary>
    /// Called when the fsm changes state.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="evt">Evt.</param>
    protected virtual void HandleStateChanged(object sender, ChangeStateEventArgs evt)
    {
        // Reset first, since TryGetValue leaves it null when the new state has no parameter.
        stateParameter = null;
        statesParameter.TryGetValue(evt.NewState.Id, out stateParameter);
        
        // Mirrors the backend state change into the local FSM, so the Is* checks follow the
        // backend.
        bool success = fsm.ChangeToState(evt.NewState.Id);
    }

    /// <summary>
    /// Called when the item has been transformed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="evt">Evt.</param>
    protected virtual void HandleItemTransformed(object sender, TransformItemEventArgs evt)
    {
        this.TransformTo(evt.FromItem, evt.ToItem);
    }

    /// <summary>
    /// Called when the item is removed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="evt">Evt.</param>
    protected virtual void HandleItemRemoved(object sender, RemovePlacedItemEventArgs evt)
    {
        this.DeleteItem();
    }

    /// <summary>
    /// Creates the FSM.
    /// </summary>
    /// <param name='itemId'>
    /// Item identifier.
    /// </param>
    protected void CreateFSM(int itemId)
    {
        ItemDefinition definition = this.Facade.GetItemDefinitionById(itemId);
        // Items whose definition has no stateful capability get an empty FSM with no initial
        // state, so CurrentStateName stays "NONE".
        fsm = new FiniteStateMachine();

        if (definition.HasCapability<StatefulDefinition>())
        {
            StatefulDefinition statefulDefinition = definition.GetCapability<StatefulDefinition>();
            foreach (var state in statefulDefinition.GetStates())
            {
                // A name such as "Producing-x" maps to the enter method "StateProducing", and "x"
                // becomes the state parameter.
                string[] parts = state.Name.Split('-');
                // Enter methods are private, parameterless and found by name; if none exists, the
                // state has no enter action.
                var enterMethod = ReflectionHelper.FindPrivateEmptyMethod(this, "State" + parts[0]);
                if(parts.Length > 1)
                {
                    statesParameter[state.Id] = parts[1];
                }
                // States are added in a separate pass before transitions, so every target state
                // exists when transitions are linked.
                var fsmState = fsm.AddState(state.Id, state.Name);
                
                if (enterMethod != null)
                {
                    StateMethod stateMethod = (StateMethod)Delegate.CreateDelegate(typeof(StateMethod), this, enterMethod);
                    fsmState.SetInStateMethod(stateMethod);
                }
            }

            //read transitions
            foreach (var state in statefulDefinition.GetStates())
            {
                // Only the first transition to each target state is used; later duplicates are
                // skipped.
                HashSet<int> addTransitions = new HashSet<int>();
                foreach (var transition in state.GetTransitions())
                {
                    if (!addTransitions.Contains(transition.ToState.Id))
                    {
                        addTransitions.Add(transition.ToState.Id);
                        // The transition method name uses the state names without any dash suffix,
                        // e.g. "ProducingToReady".
                        var transitionMethod = ReflectionHelper.FindPrivateEmptyMethod(this, transition.FromState.Name.Split('-')[0] + "To" + transition.ToState.Name.Split('-')[0]);
                        if (transitionMethod != null)
                        {
                            StateMethod fsmTransitionMethod = (StateMethod)Delegate.CreateDelegate(typeof(StateMethod), this, transitionMethod);
                            // Transitions with no matching method are never added to the FSM.
                            fsm.AddTransition(transition.FromState.Id, transition.ToState.Id).AddTransitionMethod(fsmTransitionMethod);
                        }
                    }
                }
            }

            // Starts from the backend's current state rather than the first state defined.
            fsm.SetInitialState(this.Facade.GetCurrentStateId(itemId));
        }

        // Handlers are keyed by Id, so only events for this item reach this controller.
        EventManager.AddHandler<ChangeStateEventArgs>(HandleStateChanged, Id);
        EventManager.AddHandler<TransformItemEventArgs>(HandleItemTransformed, Id);
        EventManager.AddHandler<RemovePlacedItemEventArgs>(HandleItemRemoved, Id);
    }

    /// <summary>
    /// Calls to fsm update.
    /// </summary>
    protected override void Updating()
    {
        if (fsm != null)
        {
            fsm.Update();
        }
        base.Updating();
        // Removal is deferred to the update after the FSM and base update have run, not done
        // inside the event handler.
        if(transformed)
        {
            Remove();
        }
    }

    /// <summary>
    /// Transforms the item to another item.
    /// </summary>
    /// <param name="fromItem">From item.</param>
    /// <param name="toItem">To item.</param>
    protected void TransformTo(Item fromItem, Item toItem)
    {
        var paramDict = new Dictionary<string, string>();
        paramDict.Add("teamId", Team.Blue.ToString());
        // The new view is created from the target item's Id and told which code it came from; this
        // controller then removes itself.
        IItemController fromController = (IItemController)ItemViewFactory.CreateView(toItem.Id, paramDict);
        fromController.TransformedFrom(fromItem.Code);
        transformed = true;
    }

    /// <summary>
    /// Deletes the item.
    /// </summary>
    private void DeleteItem()
    {
        ItemControllersMap.Instance.RemoveItemController(this.Id);
        // The transformed flag doubles as the pending-removal flag for deletion.
        transformed = true;
    }


    #region IItemController implementation

    /// <summary>
    /// Activate the item.
    /// </summary>
    public virtual void Activate()
    {
        // These triggers need CreateFSM to have run; before configuration fsm is null.
        fsm.SetTrigger("activate");
    }

    /// <summary>
    /// Upgrade the item.
    /// </summary>
    public virtual void Upgrade()
    {
        fsm.SetTrigger("upgrade");
    }

    /// <summary>
    /// Enter the item.
    /// </summary>
    public virtual void Enter()
    {
        fsm.SetTrigger("enter");
    }

    /// <summary>
    /// Info the item.
    /// </summary>
    public virtual void Info()
    {
    }

    /// <summary>
    /// Accelerate the item.
    /// </summary>
    public virtual void Accelerate()
    {
        fsm.SetTrigger("accelerate");
    }

    /// <summary>
    /// Offers to accelerate the item by ads.
    /// </summary>
    public virtual void OfferAccelerateByAds()
    {

    }

    /// <summary>
    /// Accelerates the item by ads.
    /// </summary>
    public virtual void AccelerateByAds()
    {
        fsm.SetTrigger("accelerateByAds");
    }

    #endregion

}
