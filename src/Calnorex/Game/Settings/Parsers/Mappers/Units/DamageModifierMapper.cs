using System;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	/// <summary>
	/// Mapper de la definicion de un <see cref="DamageModifier"/>.
	/// </summary>
	public class DamageModifierMapper : IMapper, IMapper<DamageModifier, DamageModifierDto> {
		/// <summary>
		/// Constructor
		/// </summary>
		public DamageModifierMapper() { }

		/// <summary>
		/// Parsea el origen en destino.
		/// </summary>
		/// <returns>The map.</returns>
		/// <param name="source">Source.</param>
		public DamageModifier Map( DamageModifierDto source ) {

			// Empty opponent or status type maps to null rather than an empty string; set values
			// are lowered for case-insensitive matching.
			return new DamageModifier(
				string.IsNullOrEmpty(source.Opponent) ? null : source.Opponent.ToLower(),
				string.IsNullOrEmpty(source.StatusType) ? null : source.StatusType.ToLower(),
				ResistancesDefinitionMapper.ParseDamageType( source.DamageType ),
				source.Damage == null ? 0 : source.Damage.Value,
				source.DamageRatio == null ? 0 : source.DamageRatio.Value
			);
		}
	}
}
