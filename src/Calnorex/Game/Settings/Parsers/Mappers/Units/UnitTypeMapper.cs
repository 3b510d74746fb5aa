/*
 * Builds a UnitType from its DTO and adds one OpponentModifier per modifier element. The unit name
 * and every opponent name are lowercased. The second argument is a default distance that fills in
 * any modifier that gives none.
 */
using System;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
	public class UnitTypeMapper : IMapper<UnitType, UnitTypeDto, float>
    {
		public UnitType Map(UnitTypeDto source, float defaultDistance)
        {
            var ut = new UnitType(source.Name.ToLower());
            foreach(var opponentModifier in source.OpponentModifier)
            {
                // A missing damage or damage ratio becomes 0, and a missing distance becomes
                // defaultDistance. For example, with a default of 2.5 and no distance attribute,
                // the modifier's distance is 2.5.
                var op = new OpponentModifier(
                                          opponentModifier.Opponent.ToLower(),
                                          !opponentModifier.Damage.HasValue ? 0 : opponentModifier.Damage.Value,
                                          !opponentModifier.DamageRatio.HasValue ? 0 : opponentModifier.DamageRatio.Value,
                                          !opponentModifier.Distance.HasValue ? defaultDistance : opponentModifier.Distance.Value);
                ut.AddModifier(op);
            }
            return ut;
        }
    }
}
