/*
 * Per-unit queries and changes keyed by unit code: hero and ship checks, leveler presence, level
 * and max level, quantity, unlock state, adding and removing units, and equipment. Unit type,
 * category and power are computed from a code plus an explicit equipment list, and power also from
 * a level, so results depend on the passed values rather than only on stored ones. Customization
 * calls match IHeroService with an added unit code.
 */
using System.Collections.Generic;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Services.Units
{
    public interface IUnitService
    {
        bool IsHero(int code);

        bool IsShip(int code);

        bool HasLeveler(int code);

        int GetLevel(int code);

        int GetMaxLevel(int code);

        int GetQuantity(int code);

        bool IsUnitUnlocked(int code);

        void AddUnits(int code, int quantity);

        void RemoveUnits(int code, int quantity);

        int GetEquipmentCapacity(int code);

        IEnumerable<int> GetEquippedItems(int code);

        void SetEquippedItems(int code, IEnumerable<int> equipments);

        CustomizationInfo GetCustomization(int code);

        CustomizationInfo GetEnemyCustomization(int code, IList<string> values);

        CustomizationInfo GetEnemyCustomization(int code, Dictionary<string, string> attributes);

        Dictionary<string, string> GetAttributes(int code, CustomizationInfo customization);

        string GetUnitType(int code, IEnumerable<int> equipments);

        string GetUnitCategory(int code, IEnumerable<int> equipments);

        int GetUnitPower(int code, int level, IEnumerable<int> equipments);
    }
}
