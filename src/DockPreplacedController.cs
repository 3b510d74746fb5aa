/*
 * Runs a preplaced dock through Waiting, Upgrading and UpgradeReady. An upgrade trigger in Waiting
 * starts the "upgrade" interaction. While Upgrading, a "bambooDock" child is shown and accelerate
 * and info triggers are handled. In UpgradeReady, a ready icon floats over a "topCenter" anchor
 * created at configuration. An activate trigger there checks "press", and WaitAndTransform
 * performs it after a delay and then hides the bamboo model.
 */
using System.Collections;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Trades;
using Calnorex.Game.Popups;
using UnityEngine;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils;
using Calnorex.Game.Tasks.Misc;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Grids;
using Calnorex.Game.Models.Users;

using Calnorex.Commons.Facades.Stocks;

public class DockPreplacedController : FortressItemController ,IPreplacedController
{

        protected PopupManager popupManager;
        protected TaskStatus readyIcon;
        protected bool transforming;
        private   WorldSwitcher worldSwitcher;

    public override bool IsAccelerable
    {
        get { return Facade.IsAccelerable(Id); }
    }

    /// <summary>
    /// The info card's values and, as a building's menu shows it, the time of its upgrade.
    /// </summary>
    public override System.Collections.Generic.Dictionary<string, object> LocReplaceObj
    {
        get
        {
            // Starts from the info card's replacement values and adds "upgradeTime", the upgrade
            // duration rounded down and formatted with the i18n service. Add throws if the card
            // already supplies that key.
            var context = CreateInfoCard().GetLocReplaceObject();
            context.Add("upgradeTime", DateTimeHelper.RoundFloorFormat(UpgradingTotalTime, Context.Instance.GetObject<I18n>("i18n")));
            return context;
        }
    }

    /// <summary>
    /// ShowFakeView and HideFakeView toggle the view's child named "fake", looking it up again by
    /// name on every call.
    /// </summary>
    public void ShowFakeView()
    {
        GameObject fake = UnityUtils.GetGameObjectByName(viewController.gameObject, "fake");
        fake.SetActive(true);
    }

    public void HideFakeView()
    {
        GameObject fake = UnityUtils.GetGameObjectByName(viewController.gameObject, "fake");
        fake.SetActive(false);
    }

    public override float GetTargetZoom()
    {
        return 16;
    }

    protected override void Init()
        {
            base.Init ();
            popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
            worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
        }

        protected override void ItemConfigured()
        {
            base.ItemConfigured();
            // The topCenter anchor is created here because GetReadyTask places the ready icon on
            // it.
            AttachTopCenterAnchor();
            
        }



    /// <summary>
    /// Waiting reacts only to the upgrade trigger, by attempting the "upgrade" interaction.
    /// </summary>
    private void StateWaiting()
    {
        if (fsm.GetTrigger("upgrade"))
        {
            Facade.TryInteract(Id, "upgrade");
        }
    }

    private void StateUpgrading()
    {
        if (fsm.FirstTimeInState())
        {
            GameObject go = UnityUtils.GetGameObjectByName(viewController.gameObject, "bambooDock");
            go.SetActive(true);
        }
        if (fsm.GetTrigger("accelerate"))
        {
            Facade.TryInteract(Id, "accelerate");
        }

        if (fsm.GetTrigger("info"))
        {
            OnInfo();
        }
    }

    protected void StateUpgradeReady()
    {
        // Once WaitAndTransform has set transforming, no new ready icon is started, so the icon
        // cancelled on activate stays gone during the wait.
        if(!transforming)
        {
            if (readyIcon == null || !readyIcon.Running)
            {
                readyIcon = TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);
            }
        }
        // isReadyForAction guards StartReady so that it is called only once while the flag stays
        // set.
        if (!isReadyForAction)
        {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }
        if (fsm.GetTrigger("activate"))
        {
            
            if(readyIcon!= null)
            {
                readyIcon.Cancel();
                readyIcon = null;
            }

            // This is only a check; the "press" itself runs in WaitAndTransform after the delay.
            // The coroutine is started by name, so it can be stopped by that name.
            ICanDoItResult result = Facade.CanInteract(Id, "press");
            if (result.Success)
            {
                StartCoroutine("WaitAndTransform");
            }
        }
    }

    /// <summary>
    /// Plays the upgrade sound and marks the dock as transforming before waiting 1.5 seconds. Only
    /// a successful "press" after the wait hides the bamboo model.
    /// </summary>
    protected IEnumerator WaitAndTransform()
    {
        ShowUpgrade();
        transforming = true;
        yield return new WaitForSeconds(1.5f);
        
        InteractResult result = Facade.TryInteract(Id, "press");
        
        if (result.Success)
        {
            OnTransform();
        }
    }

    protected void OnTransform()
    {
        GameObject go = UnityUtils.GetGameObjectByName(viewController.gameObject, "bambooDock");
        go.SetActive(false);
    }

    protected void OnInfo()
    {
        ShowInfoPopup();
    }

    protected virtual void ShowInfoPopup()
    {
    }

    private ICard CreateInfoCard()
    {
        int lastLevel = Facade.GetViewDefinition(Facade.GetLastTransformItemCode(Id)).Level;
        return BuildingInfoCard.Create(null, Facade.GetViewDefinitionById(Id), Facade.GetCurrentLevelUpgrade(Id), lastLevel, true);
    }

    protected void ShowUpgrade()
    {
        Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent").NotifyEvent("Upgrade", "Building");
    }

    /// <summary>
    /// Converts trade values to ItemInfo entries through the facade and bursts them from the
    /// "center" anchor with teamId set to Blue. It also spawns one CollectFX particle at the same
    /// anchor.
    /// </summary>
    protected void ShowRewards(System.Collections.Generic.IEnumerable<ITradeValue> tradeValues)
    {
        System.Collections.Generic.Dictionary<string, string> particleParameters = new System.Collections.Generic.Dictionary<string, string>();
        particleParameters.Add("teamId", Team.Blue.ToString());
        System.Collections.Generic.IEnumerable<ItemInfo> rewardList = Facade.GetRewardsItemInfos(tradeValues, null);

        EffectsManager effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
        effectsManager.ShowRewards(viewController.GetAnchor("center").position, new System.Collections.Generic.List<ItemInfo>(rewardList).ToArray(), particleParameters);
        effectsManager.SpawnSingleParticle("CollectFX", viewController.GetAnchor("center"));
    }

    protected ITask GetReadyTask()
    {
        return new GameLevitateReadyIconTask(viewController.GetAnchor("topCenter"), InteractionStrategy);
    }
    
    /// <summary>
    /// Builds a new child of the view, positions it, and registers its ViewAnchor as "topCenter" so
    /// that GetAnchor("topCenter") returns it.
    /// </summary>
    private void AttachTopCenterAnchor()
    {
        GameObject anchor = new GameObject("topCenterAnchor");
        anchor.transform.parent = viewController.transform;
        PositionTopCenterAnchor(anchor);

        ViewAnchor va = anchor.AddComponent<ViewAnchor>();
        va.Name = "topCenter";
        viewController.SetAnchor(va.Name, va.transform);
    }

    protected void PositionTopCenterAnchor(GameObject go)
    {
        var viewDefinition = Facade.GetViewDefinitionById(Id);
        // Places the anchor over the centre of the footprint at the view definition's height. For
        // example, Width 4 and Depth 2 give local x 2 and z 1.
        go.transform.localPosition = new Vector3(Width * .5f, viewDefinition.GetHeight(Id), Depth * .5f);
    }
    
}
