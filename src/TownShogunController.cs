using UnityEngine;



using Calnorex.Commons.FSM;

using Calnorex.Commons.Utils.Logging;

using Calnorex.Game.Characters.Controller;

using Calnorex.Game.FSM.Controllers;

using Calnorex.Game.Models.Building.Definitions.Controller;

using Calnorex.Game.Models.Item;

using Calnorex.Game.Models.Unit.TownShogun;

using Calnorex.Game.State.Zoom;



/// <summary>

/// Class TownShogunController

/// </summary>

public class TownShogunController : TownUnitController

{

    /// <summary>

    /// Initializes a new instance of the TownShogunController class.

    /// </summary>

    public TownShogunController()

    {

        

    }



    #region IActorController

    /// <summary>
    /// This controller does not need a context.
    /// </summary>
    public override bool RequiresContext

    {

        get { return false; }

    }

    #endregion

}
