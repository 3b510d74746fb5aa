using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	/// <summary>
	/// Mapper de la definicion de un continente.
	/// </summary>
	public class CombatContinentMapper : IMapper, IMapper<CombatContinentDefinition, CombatContinentDto, string> {
		/// <summary>
		/// Constructor
		/// </summary>
		public CombatContinentMapper() { }

		/// <summary>
		/// Parsea el origen en destino.
		/// </summary>
		/// <returns>The map.</returns>
		/// <param name="source">Source.</param>
		/// <param name="defaultLockedIconName">Default locked icon name.</param>
		public CombatContinentDefinition Map(CombatContinentDto source, string defaultLockedIconName) {
			// A null or empty locked icon falls back to the shared default, so every continent
			// ends up with the default unless it overrides it.
			string lockedIconName = !string.IsNullOrEmpty(source.LockedIconName) ? source.LockedIconName : defaultLockedIconName;

			return new CombatContinentDefinition(
				source.Code,
				source.UnitCode,
				source.IconName,
				lockedIconName
			);
		}
	}
}
