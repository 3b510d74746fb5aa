/*
 * Converts a status view DTO into a StatusViewDefinition, lower-casing the name and status class
 * and passing the start, apply and end tasks through unchanged.
 */
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Commons.Settings.Parsers.Mappers;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class StatusViewDefinitionMapper : IMapper<StatusViewDefinition, StatusViewDto>
    {
        public StatusViewDefinition Map(StatusViewDto source)
        {
            var statusViewDefinition = new StatusViewDefinition(                
                !string.IsNullOrEmpty(source.Name) ? source.Name.ToLower() : null,
                !string.IsNullOrEmpty(source.StatusClass) ? source.StatusClass.ToLower() : null,
                source.StartTask,
                source.ApplyTask,
                source.EndTask,
                source.CanAnimate == null || source.CanAnimate.Value,
                source.CanAnimateOnGetHit == null || source.CanAnimateOnGetHit.Value);

            return statusViewDefinition;
        }
    }
}
