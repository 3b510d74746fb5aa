/*
 * Player hero state: its code and pedestal item, awake and ready checks, wounding and healing, and
 * equipment capacity and items. CustomizationInfo maps to a string attribute dictionary through
 * GetAttributes. Enemy hero looks are built from either a value list or such a dictionary.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Items;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Services.Heroes
{
    public interface IHeroService
    {
        int GetHeroCode();
        Item GetPedestal();
        bool IsHeroAwake();
        bool IsHeroReady();
        void WoundHero();
        void HealHero();
        int GetEquipmentCapacity();
        IEnumerable<int> GetEquippedItems();
        void SetEquippedItems(IEnumerable<int> codes);
        CustomizationInfo GetCustomization();
        CustomizationInfo GetEnemyCustomization(IList<string> values);
        CustomizationInfo GetEnemyCustomization(Dictionary<string, string> attributes);
        Dictionary<string, string> GetAttributes(CustomizationInfo customization);
        void CustomizeHero(CustomizationInfo customization);
    }
}
