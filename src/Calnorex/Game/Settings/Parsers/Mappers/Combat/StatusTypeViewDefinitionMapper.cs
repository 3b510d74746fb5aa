/*
 * Converts a status type view DTO into a StatusTypeViewDefinition, lower-casing the name and
 * converting both attack hex colors into color values.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class StatusTypeViewDefinitionMapper : IMapper<StatusTypeViewDefinition, StatusTypeViewDto>
    {
        public StatusTypeViewDefinition Map(StatusTypeViewDto source)
        {
            return new StatusTypeViewDefinition(
                    source.Name.ToLower(),
                    source.IconName,
                    (source.ShowDamage != null) && source.ShowDamage.Value,
                    (source.ShowStatus != null) && source.ShowStatus.Value,
                    source.AttackBackColor.HexToColor(),
                    source.AttackIconColor.HexToColor()
                );
        }
    }
}
