/*
 * Equipment kinds; None is declared last, so an unset EquipmentType is Weapon.
 */
using System.Text;

namespace Calnorex.Game.Models.Units.Definitions
{
    public enum EquipmentType
    {
        Weapon,
        Armor,
        Helmet,
        Ring,
        Bracer,
        Necklace,
        Rune,
        None,
    }
}
