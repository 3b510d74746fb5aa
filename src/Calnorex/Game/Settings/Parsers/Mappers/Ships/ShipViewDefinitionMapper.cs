/*
 * Builds a ShipViewDefinition by mapping each upgrade entry with ShipViewUpgradesMapper into a
 * dictionary keyed by upgrade name. It then passes that dictionary to the constructor along with
 * the code, rudder distance and initial upgrade.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.SeaCombat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Ships
{
    public class ShipViewDefinitionMapper : IMapper<ShipViewDefinition, ShipViewDefinitionDto>
    {
        public ShipViewDefinition Map(ShipViewDefinitionDto source)
        {
            var upgradeMapper = MapperFactory.Get<ShipViewUpgradesMapper>();

            var upgrades = new Dictionary<string, ShipViewUpgradeDefinition>();
            foreach (var upgradeShipDto in source.Upgrades)
            {
                // Dictionary.Add throws ArgumentException on a repeated upgrade name, so each
                // upgrade name must be unique within a ship.
                upgrades.Add(upgradeShipDto.Name, upgradeMapper.Map(upgradeShipDto));
            }

            var result = new ShipViewDefinition(
                source.Code, 
                source.RudderDistance,
                source.InitialUpgrade,
                upgrades);

            return result;
        }

    }
}
