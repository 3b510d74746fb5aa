/*
 * Parses the sea combat view config into ShipViewSettings, mapping ships in config order and
 * yielding after each one so the caller can resume the work in steps. context.Settings is assigned
 * only after every ship has been mapped.
 */
using System.Collections;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.SeaCombat;
using Calnorex.Game.Settings.Parsers.Mappers.Ships;
using Calnorex.Game.Settings.Ships;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers
{
    public class SeaCombatViewSettingsParser : BaseSettingsParser<SeaCombatViewConfigDto>
    {
        public SeaCombatViewSettingsParser(string path) : base(path) { }

        protected override IEnumerator Map(SeaCombatViewConfigDto config, ParserContext context)
        {
            List<ShipViewDefinition> shipsViewDefinitions = new List<ShipViewDefinition>();

            ShipViewDefinitionMapper shipViewDefinitionMapper = MapperFactory.Get<ShipViewDefinitionMapper>();
            foreach (var d in config.Ships)
            {
                ShipViewDefinition shipViewDefinition = shipViewDefinitionMapper.Map(d);
                shipsViewDefinitions.Add(shipViewDefinition);
                yield return null;
            }
            // The list keeps duplicates, but ShipViewSettings indexes by Code, so the last ship
            // with a given code wins.
            context.Settings = new ShipViewSettings(shipsViewDefinitions);
        }
    }
}
