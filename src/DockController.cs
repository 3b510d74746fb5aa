/*
 * Shows a dock building whose ship model is refreshed from the user's ship code at init and again
 * whenever the ship popup closes. The dock can be activated only while waiting and cannot be
 * entered. An activate trigger in Waiting opens the "SeaCombat/ShipPopup" popup through OnEnter.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Sounds;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Grids;

using UnityEngine;

public class DockController : BuildingController
{
    protected const string CONSTRUCTION_ANCHOR = "construction";
    protected const string UNIT_ANCHOR = "unitAnchor";
    private ActorViewController shipViewController;

    public override bool CanActivate
    {
        get { return IsWaiting; }
    }

    public override bool IsEnterable
    {
        get { return false; }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        ShowPopup();
    }

    protected override void StateWaiting()
    {
        base.StateWaiting();

        if (fsm.GetTrigger("activate"))
        {
            OnEnter();
        }
    }

    private void ShowPopup()
    {
        ShipPopup popup = popupManager.Create<ShipPopup>("SeaCombat/ShipPopup", null);
        popup.OnClosedEvent.AddHandler(OnShipPopupClosed);
        popupManager.Show(popup);
    }

    protected override Vector3 CenterOffset
    {
        get
        {
            return new Vector3(-0f, 0f, 0f);
        }
    }

    protected override void Init()
    {
        base.Init();
        // The ship view is the first ActorViewController found under the unit anchor, and it must
        // be set before UpgradeShipView runs.
        shipViewController = viewController.GetAnchor(UNIT_ANCHOR).GetComponentInChildren<ActorViewController>();
        UpgradeShipView();
    }

    public override float GetTargetZoom()
    {
        return 16;
    }

    private void UpgradeShipView()
    {
        ShipFacade facade = Context.Instance.GetObject<ShipFacade>();
        facade.UpgradeShipView(shipViewController, facade.GetUserShipCode());
    }

    private void OnShipPopupClosed(object sender, System.EventArgs e)
    {
        UpgradeShipView();
    }

    protected override  ICard CreateInfoCard()
    {
        
        // The card's final level is the level of the view definition for the item code returned by
        // GetLastTransformItemCode.
        int lastLevel = Facade.GetViewDefinition(Facade.GetLastTransformItemCode(Id)).Level;
        return BuildingInfoCard.Create(null, Facade.GetViewDefinitionById(Id), Facade.GetCurrentLevelUpgrade(Id), lastLevel, true);
    }
}
