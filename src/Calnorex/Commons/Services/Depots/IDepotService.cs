/*
 * Depot management on grids: finding depot items by grid code and item scopes, optionally only
 * those for an item code, and counting deposited quantity. It also covers depositing and removing
 * stock, raising capacity and clearing a depot. Deposit and removal act either on one given depot
 * item or across a grid's depots, ordered by a supplied Comparison.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Services.Depots
{
    public interface IDepotService
    {
        IList<Item> FindDepots(int gridCode, params ItemScope[] scopes);

        IList<Item> FindDepotsForItem(int gridCode, int itemCode, params ItemScope[] scopes);

        IList<Item> FindDepotsForItem(int gridCode, int itemCode, System.Comparison<Item> comparison, params ItemScope[] scopes);

        int GetDepositedQuantity(int gridCode, int itemCode, params ItemScope[] scopes);

        void DepositItem(Item depotItem, int code, int quantity);

        void DepositItem(int gridCode, int code, int quantity, System.Comparison<Item> comparison, params ItemScope[] scopes);

        void RemoveItem(Item depotItem, int code, int quantity);

        void RemoveItem(int gridCode, int code, int quantity, System.Comparison<Item> comparison, params ItemScope[] scopes);

        void IncreaseCapacity(Item depotItem, int capacity);

        void Clear (Item depotItem);
    }
}
