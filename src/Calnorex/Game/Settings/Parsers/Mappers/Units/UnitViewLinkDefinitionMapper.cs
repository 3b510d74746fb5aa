/*
 * Turns a link DTO into a UnitViewLinkDefinition, or returns null when there is no DTO. Linked
 * units arrive as a comma-separated list of integers, and Main defaults to false.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {

	public class UnitViewLinkDefinitionMapper : IMapper, IMapper<UnitViewLinkDefinition,UnitViewLinkDefinitionDto>
    {
        public UnitViewLinkDefinition Map(UnitViewLinkDefinitionDto source)
        {
            if (source == null)
                return null;

            HashSet<int> linkedUnits = new HashSet<int>();
            if (!string.IsNullOrEmpty(source.LinkedUnits))
            {
                // Each entry goes through int.Parse, so an empty or non-numeric entry throws.
                // Repeats collapse in the set: "3,5,3" gives {3, 5}.
                var linkedUnitsOrder = source.LinkedUnits.Split(',');
                for (int i = 0; i < linkedUnitsOrder.Length; i++)
                    linkedUnits.Add(int.Parse(linkedUnitsOrder[i]));
            }

            return new UnitViewLinkDefinition(linkedUnits, source.Main.HasValue && source.Main.Value, source.GetHitTask, source.GetHitDeadTask);
        }
    }
}
