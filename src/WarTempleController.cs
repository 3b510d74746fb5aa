/*
 * Runs the war temple storage building, which can always be activated; activating it enters the
 * war temple facade instead of the base behaviour. It is upgradeable only when its item definition
 * has an "upgrade" action. UnitEntry forwards to the item animator.
 */
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Facades;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;

using Calnorex.Game;
using Calnorex.Game.Items;
using Calnorex.Game.Facades;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Facades.WarTemples;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.View.Tooltips;

public class WarTempleController : StorageBuildingController
{
    UnitFacade unitFacade;

    /// <summary>
    /// Settings for item sort.
    /// </summary>
    protected ItemSortSettings itemSortSettings;

    protected List<int> unitsItemCodes;
    protected List<int> lockedUnitsItemCodes;

    public override bool IsUpgradeable
    {
        get
        {
            // Checks the definition found by Code for an "upgrade" action.
            return Facade.HasAction(Facade.GetItemDefinition(Code), "upgrade");
        }
    }

    public override bool CanActivate
    {
        get
        {
            // Activation is allowed in every state.
            return true;
        }
    }

    WarTempleFacade WarTempleFacade
    {
        get;
        set;
    }

    protected override void Init()
    {
        base.Init();
        WarTempleFacade = Context.Instance.GetObject<WarTempleFacade>("warTempleFacade");
        unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        itemSortSettings = (ItemSortSettings)SettingsModel.Instance.GetSettings<ItemSortSettings>();
    }

    /// <summary>
    /// Does not call base.Activate; activation only enters the war temple facade.
    /// </summary>
    public override void Activate()
    {
        WarTempleFacade.Enter();
    }

    /// <summary>
    /// Plays the animator's unit entry animation; nothing in this class calls it.
    /// </summary>
    public void UnitEntry()
    {
        itemAnimator.UnitEntry();
    }
}
