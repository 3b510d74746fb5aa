/*
 * Looks up an item by id and treats it as a depot when it has the depot capability. From that
 * depot it lists the codes held in its content. Callers get an empty sequence rather than null
 * when the id resolves to no depot.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Services.Depots;

namespace Calnorex.Commons.Facades.Depots
{
    public class DepotFacade
    {
        public DepotFacade()
        {
            
        }

        protected ItemFacade ItemFacade { get; set; }
        protected IDepotService DepotService { get; set; }

        /// <summary>
        /// Returns null when the item is missing or lacks the depot capability, so callers must
        /// check the result.
        /// </summary>
        protected IDepot GetDepot(int depotId)
        {
            var item = ItemFacade.GetItem(depotId);

            if (item != null && item.HasCapability<IDepot>())
            {
                return item.GetCapability<IDepot>();
            }

            return null;
        }

        public IEnumerable<int> GetDepositedCodes(int depotId)
        {
            var depot = GetDepot(depotId);
            if (depot != null)
            {
                // The content is keyed by code, so its keys are the deposited codes.
                return depot.Content.Keys;
            }
            // An empty array lets callers enumerate the result without a null check.
            return new int[] {};
        }
    }
}
