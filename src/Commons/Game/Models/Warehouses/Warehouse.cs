/*
 * Declares a warehouse model whose only state is a private warehouse facade reference.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Persistence.Records;
using Calnorex.Game.Facades.Warehouses;
using Calnorex.Game.Persistence.Models.Warehouses;

namespace Commons.Game.Models.Warehouses
{
    public class Warehouse
    {
	    private WarehouseFacade wareHouseFacade;
    }
}
