/*
 * Maps one ship upgrade DTO to a ShipViewUpgradeDefinition, gathering its stat entries into a
 * dictionary of string names to string values; ShipViewDefinitionMapper calls it once per upgrade.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.SeaCombat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Ships
{
    public class ShipViewUpgradesMapper : IMapper<ShipViewUpgradeDefinition, ShipViewUpgradeDto>
    {
        public ShipViewUpgradeDefinition Map(ShipViewUpgradeDto source)
        {
            var stats = new Dictionary<string, string>();
            foreach (var stat in source.Upgrades)
            {
                // Add throws if a stat name is repeated.
                stats.Add(stat.Name, stat.Value);
            }

            return new ShipViewUpgradeDefinition(source.Name, source.Code, stats);
        }
    }
}
