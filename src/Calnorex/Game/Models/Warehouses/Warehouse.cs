/*
 * Holds only a private warehouse facade field and has no other members.
 */
using Calnorex.Commons.Models.Stats;
using Calnorex.Game.Facades.Warehouses;

namespace Calnorex.Game.Models.Warehouses
{
    public class Warehouse
    {
        private WarehouseFacade wareHouseFacade;
    }
}
