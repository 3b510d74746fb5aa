/*
 * Lists equipment kinds for units, with None as its own value.
 */
namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	public enum EquipmentType {
		Weapon, Armor, Helmet, None
	}
}
