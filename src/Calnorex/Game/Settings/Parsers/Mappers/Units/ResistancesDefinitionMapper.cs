using System;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    /// <summary>
    /// Maps the resistances of a unit level, an equipment or a buff. Each resistance is a number,
    /// or "immune"; a missing one is 0. Missing resistances altogether give the empty definition.
    /// </summary>
    public class ResistancesDefinitionMapper : IMapper<ResistancesDefinition, ResistancesDefinitionDto>
    {
        public const string IMMUNE = "immune";

        public ResistancesDefinition Map(ResistancesDefinitionDto source)
        {
            if (source == null)
            {
                return ResistancesDefinition.Empty();
            }

            return new ResistancesDefinition(
                ParseResistance(source.Physical),
                ParseResistance(source.Magic),
                ParseResistance(source.Burn),
                ParseResistance(source.Poison),
                ParseResistance(source.Frost),
                ParseResistance(source.Electricity),
                ParseResistance(source.Stone),
                ParseResistance(source.Daze),
                ParseResistance(source.Bleed),
                ParseResistance(source.Critical),
                CsvHelper.GetLowerStringsSet(source.StatusImmunities));
        }

        private static Resistance ParseResistance(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new Resistance(0, false);
            }
            if (value.Trim().ToLower() == IMMUNE)
            {
                return new Resistance(0, true);
            }
            return new Resistance(int.Parse(value.Trim()), false);
        }

        /// <summary>
        /// A damage type by name, in any case; a null or empty name is None, an unknown one throws.
        /// </summary>
        public static DamageType ParseDamageType(string value)
        {
            return string.IsNullOrEmpty(value) ? DamageType.None : (DamageType)Enum.Parse(typeof(DamageType), value.Trim(), true);
        }
    }
}
