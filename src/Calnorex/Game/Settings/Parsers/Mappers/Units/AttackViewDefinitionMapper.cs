using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    /// <summary>
    /// Maps how an attack looks: its task, icon, sound, and the views of the statuses it applies,
    /// keyed by their lower-case status class.
    /// </summary>
    public class AttackViewDefinitionMapper : IMapper<AttackViewDefinition, AttackViewDto>
    {
        public AttackViewDefinition Map(AttackViewDto source)
        {
            var statuses = new Dictionary<string, StatusViewDefinition>();
            if (source.Statuses != null)
            {
                foreach (StatusViewDto status in source.Statuses)
                {
                    statuses[status.StatusClass.ToLower()] = new StatusViewDefinition(status.Name, status.StatusClass, status.StartTask,
                        status.ApplyTask, status.EndTask, status.CanAnimate ?? true, status.CanAnimateOnGetHit ?? true);
                }
            }

            // Units look at their target unless the attack says otherwise.
            return new AttackViewDefinition(source.Name, source.Task, source.Icon, source.LookAtTarget ?? true, source.Special,
                source.SoundId, source.DistanceMod ?? 0f, statuses);
        }
    }
}
