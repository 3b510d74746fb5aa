/*
 * Ship equipment access: ship code, capacity, equipped item codes, and a setter that takes an
 * operation context.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;

namespace Calnorex.Game.Services.Ships
{
    public interface IShipService
    {
        int GetShipCode();
        int GetEquipmentCapacity();
        IEnumerable<int> GetEquippedItems();
        void SetEquippedItems(IEnumerable<int> codes, IOperationContext context);
    }
}
