using Calnorex.Commons.Models.Commerce;
using UnityEngine;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Users;

namespace Calnorex.Game.Models.Commerce
{
    //! Represents a Pay With Resource buy method
    public class GameBuyMethod : BuyMethod
    {
        /// <summary>
        /// Key that identifies this buy method, which pays with a resource.
        /// </summary>
        public const string ResourceName = "resource";
    }
}
