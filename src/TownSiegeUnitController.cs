using UnityEngine;



using Calnorex.Commons.FSM;








/// <summary>

/// Class TownSiegeUnitController

/// </summary>

public class TownSiegeUnitController : TownUnitController

{

    /// <summary>
    /// Animation state name used by the siege unit in the shop.
    /// </summary>
    private const string ANIM_SHOP_IDLE = "ShopIdle";



    /// <summary>

    /// Initializes a new instance of the TownSiegeUnitController class.

    /// </summary>

    public TownSiegeUnitController()

    {



    }



    #region Unity



    /// <summary>
    /// Only defers to the base setup; keep the base call if adding logic.
    /// </summary>
    protected override void Init()

    {

        base.Init();

    }

    #endregion

}
