/*
 * Drives a chest building through Hidden, Waiting, Producing, ReadyBuilder and Ready states, each
 * run every frame by the fsm, with view setup done on the first frame in that state. The base
 * state is read from Facade whenever it is needed, so IsHidden, CanEnter and SetupView always use
 * live state. In Ready, an activate trigger only checks the "press" interaction and plays the
 * opening animation. The real "press" and the reward display happen in OnChestOpened, which the
 * child ItemAnimationEventHandler calls through its delegate. When the check fails, a full-stock
 * event may be dispatched and a levitating item icon is shown instead.
 */
using System.Collections;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Items;
using Calnorex.Game.Tasks.Misc;
using UnityEngine;
public class ChestController : BuildingController
    {
        /// <summary>
        /// Cached transition time, where 0 means it has not been fetched yet.
        /// </summary>
        private int producingTotalTime;
        private ItemAnimationEventHandler itemAnimationEventHandler;
        private TaskStatus redyIconStatus;
        private InterpretSoundEvent interpretSoundEvent;
        

        /// <summary>
        /// The chest has no separate upgrade timer, so upgrading reports the same duration as
        /// producing.
        /// </summary>
        public override int UpgradingTotalTime
        {
            get { return ProducingTotalTime; }
        }

        public override int ProducingTotalTime
        {
            get
            {
                // Zero doubles as the not-yet-loaded marker. The "Producing-5100" transition time
                // is fetched once, but if the facade itself returns 0 it is asked again on every
                // read.
                if (producingTotalTime == 0)
                {
                    producingTotalTime = Facade.StateTransitionTimeById(Id, "Producing-5100");
                }
                return producingTotalTime;
            }
            protected set { producingTotalTime = value; }
        }

        /// <summary>
        /// Entering is refused only while the chest's base state is "Hidden".
        /// </summary>
        public override bool CanEnter
        {
            get
            {

                return !IsHidden;
            }
        }

        private bool IsHidden
        {
            get {

                string state = Facade.GetCurrentBaseStateName(Id);
                return state == "Hidden";
            }
        }

        protected override void Init()
        {
            base.Init();
            itemAnimationEventHandler = UnityUtils.GetComponentInChildren<ItemAnimationEventHandler>(gameObject);
            // Any animation event reported through the child handler now reaches
            // OnChestAnimationEvent, which runs OnChestOpened.
            itemAnimationEventHandler.NotifyAnimationEventDelegate = OnChestAnimationEvent;
            interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        }

        protected override void ItemConfigured()
        {
            base.ItemConfigured();
            SetupView();
        }

        /// <summary>
        /// Reapplies the view each time the object is re-enabled. SetupView does nothing until
        /// initialized is set, so an OnEnable that comes before initialization changes nothing.
        /// </summary>
        private void OnEnable()
        {
            SetupView();
        }

        /// <summary>
        /// Rebuilds the view from the stored state rather than from the fsm's entry frame. The View
        /// anchor follows IsHidden and the FX anchor is on only in Waiting. In Ready, the ready
        /// icon task is started again in the LateUpdate loop of the current world.
        /// </summary>
        private void SetupView()
        {
            if (initialized)
            {
                string currentState = Facade.GetCurrentBaseStateName(Id);

                viewController.GetAnchor("View").gameObject.SetActive(!IsHidden);

                bool fxActive = currentState == "Waiting";
                viewController.GetAnchor("FX").gameObject.SetActive(fxActive);

                if (!IsHidden)
                {
                    viewController.PlayAnimation("Chest_Animation_Idle");
                }

                if (currentState == "Ready")
                {
                    readyIcon =  TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);
                }
            }
        }

        /// <summary>
        /// On entry, hides both the chest model and its effects; nothing else happens while hidden.
        /// </summary>
        protected virtual void StateHidden()
        {
            if (fsm.FirstTimeInState())
            {
                viewController.GetAnchor("View").gameObject.SetActive(false);
                viewController.GetAnchor("FX").gameObject.SetActive(false);
            }
        }

        protected override void StateWaiting()
        {
            if (fsm.FirstTimeInState())
            {
                viewController.GetAnchor("View").gameObject.SetActive(true);
                viewController.GetAnchor("FX").gameObject.SetActive(true);

                // Waiting shows the model with the "Chest_Hidden" clip and the FX anchor switched
                // on.
                viewController.PlayAnimation("Chest_Hidden");
            }
            // Ends a ready interaction left over from a previous state, once, by clearing the
            // flag.
            if (isReadyForAction)
            {
                isReadyForAction = false;
                InteractionStrategy.EndReady();
            }
            // The activate trigger attempts "press" directly. The enter trigger goes through
            // OnEnter, which sets activate for a later run to consume.
            if (fsm.GetTrigger("activate"))
            {
                InteractResult r = Facade.TryInteract(Id, "press");
                if (r.Success)
                {
                   
                   
                }
            }
            else if (fsm.GetTrigger("enter"))
            {
                OnEnter();
            }
        }

        /// <summary>
        /// The entry frame registers construction with TownCharactersManager, plays the hammer
        /// sound and shows the idle model without FX. After the accelerate check, the base
        /// production logic runs every frame.
        /// </summary>
        protected override void StateProducing()
        {
            if (fsm.FirstTimeInState())
            {
                TownCharactersManager.StartConstructing(this);
                interpretSoundEvent.NotifyEvent("FX","Hammer");
                viewController.GetAnchor("View").gameObject.SetActive(true);
                viewController.GetAnchor("FX").gameObject.SetActive(false);
                viewController.PlayAnimation("Chest_Animation_Idle");
            }
            if (fsm.GetTrigger("accelerate"))
            {
                InteractResult r = Facade.TryInteract(Id, "accelerate");
            }
            base.StateProducing();
        }

        private void StateReadyBuilder()
        {
            if (fsm.FirstTimeInState())
            {
                viewController.GetAnchor("View").gameObject.SetActive(true);
                // Attempts the "press" interaction as soon as this state is entered, with no
                // trigger needed.
                Facade.TryInteract(Id, "press");
            }
        }
        protected override void StateReady()
        {
            if (fsm.FirstTimeInState())
            {
                viewController.GetAnchor("View").gameObject.SetActive(true);

                // Only one ready icon task runs at a time; a finished or cancelled one is
                // replaced.
                if (readyIcon == null || !readyIcon.Running)
                {
                    readyIcon = TaskManager.Execute(GetReadyTask() , TaskExecutionOption.None,TaskExecutionLoop.LateUpdate,worldSwitcher.CurrentWorldId);
                }
                viewController.PlayAnimation("Chest_Animation_Idle");
            }

            if (fsm.GetTrigger("activate"))
            {
                // Both icon tasks are cancelled before the check: the full-storage icon from
                // ChangeIcon and the ready icon. A failed attempt therefore shows only the new
                // icon from ChangeIcon.
                if(redyIconStatus!=null)
                {
                    redyIconStatus.Cancel();
                    redyIconStatus = null;
                }
                if(readyIcon!= null)
                {
                    readyIcon.Cancel();
                    readyIcon = null;
                }
                // CanInteract only tests whether "press" would succeed. The interaction itself
                // runs later in OnChestOpened, when the animation handler reports its event.
                ICanDoItResult result = Facade.CanInteract(Id, "press");
                if (result.Success)
                {
                    viewController.PlayAnimation("Chest_Animation_In");
                    StartCoroutine(CheckFinishInAniamtion());
                    interpretSoundEvent.NotifyEvent("Collect", "Chest");
                }
                else
                {
                    // A storage shortage also fires FullStockEventArgs carrying the result and its
                    // Storage, so listeners can report the full stock.
                    if (result is InsufficientStorageResult)
                    {
                        EventManager.Dispatch(this, new FullStockEventArgs(result, ((InsufficientStorageResult)result).Storage));
                    }
                    ChangeIcon();
                }
            }
        }
        /// <summary>
        /// Cambia el boton y el estado para mostrar icono de storage lleno.
        /// </summary>
        private void ChangeIcon() {
            
           string nameKey = GetSpriteIconName();
            
            // The levitating icon appears at the "product" anchor. It is kept in redyIconStatus so
            // that the next activate can cancel it.
            redyIconStatus = taskManager.Execute(new GameLevitateIconTask(nameKey, string.Empty, viewController.GetAnchor("product"), 0, (IInteractive)InteractionStrategy), worldSwitcher.CurrentWorldId);
        }

        /// <summary>
        /// The current state's suffix is read as an item code; if it is not a number, TryParse
        /// leaves itemC at 0 and that code is looked up. The key is the definition's Name plus
        /// "Icon", so a definition named Gold gives "GoldIcon".
        /// </summary>
        private string GetSpriteIconName()
        {
            //obtenemos el itemCode del cofre
            string itemCode = Facade.GetCurrentSufixStateName(Id);
            //Obtenemos el Sufix y la definicion del item
            int itemC;
            int.TryParse(itemCode,out itemC);
            ItemDefinition itemDef = Facade.GetItemDefinition(itemC);

            //generamos el nombre key
            string nameKey = string.Format("{0}Icon", itemDef.Name);
            return nameKey;
        }

        /// <summary>
        /// Waits a fixed second first, then polls each frame until the "Chest_Animation_In" clip
        /// stops. It then plays the Out clip and chains into the matching wait.
        /// </summary>
        private IEnumerator CheckFinishInAniamtion()
        {
            yield return new WaitForSeconds(1f);
            while (viewController.IsPlaying("Chest_Animation_In"))
            {
                yield return null;
            }
            viewController.PlayAnimation("Chest_Animation_Out");
            StartCoroutine(CheckFinishOutAniamtion());


        }

        /// <summary>
        /// Same pattern for the Out clip. When it ends, the model is hidden, so the chest stays
        /// invisible after collection.
        /// </summary>
        private IEnumerator CheckFinishOutAniamtion()
        {
            yield return new WaitForSeconds(1f);
            while (viewController.IsPlaying("Chest_Animation_Out"))
            {
                yield return null;
            }
            viewController.GetAnchor("View").gameObject.SetActive(false);
         
               
        }

        /// <summary>
        /// The event name is not checked, so every animation event reported by the handler leads to
        /// a "press" attempt.
        /// </summary>
        private void OnChestAnimationEvent(string eventName)
        {
            OnChestOpened();    
        }

        public void OnChestOpened()
        {

          
            // Performs the actual interaction. On success the rewards returned by the facade are
            // shown; on failure nothing else happens here.
            InteractResult result = Facade.TryInteract(Id, "press");
            if (result.Success)
            {
                ShowRewards(result.Rewards);
            }

        }
        
        /// <summary>
        /// Turns entering into an activation. The activate trigger is read by StateWaiting or
        /// StateReady on their next run.
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();
            fsm.SetTrigger("activate");
        }

        protected override ViewDefinition GetUpgradedViewDefinition()
        {
            return Facade.GetViewDefinitionById(Id);
        }

        protected override bool GetIsBroken()
        {
            return true;
        }


        /// <summary>
        /// Upgrade cost is the "press" action's cost passed through RemoveBuilders. The missing
        /// cost below uses the same action without that filter.
        /// </summary>
        public override System.Collections.Generic.List<Calnorex.Commons.Facades.Items.ItemInfo> GetUpgradeCost()
        {

            return RemoveBuilders(GetActionCost("press"));
        }


        protected override System.Collections.Generic.List<Calnorex.Commons.Facades.Items.ItemInfo> GetUpgradeMissingCost()
        {
            return GetActionMissingCost("press");
        }

        
        /// <summary>
        /// The ready icon floats over the "product" anchor, the same anchor ChangeIcon uses for its
        /// icon.
        /// </summary>
        protected override Calnorex.Commons.Tasks.ITask GetReadyTask()
        {
            return new GameLevitateReadyIconTask(viewController.GetAnchor("product"), InteractionStrategy);
        }
    }
