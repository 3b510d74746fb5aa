using UnityEngine;



using Calnorex.Commons.FSM;


using Calnorex.Game.Characters.Controller;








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
