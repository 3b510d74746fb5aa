/*
 * Builds a CinematicDefinition from a cinematic config DTO, keeping its name and task name.
 */
using Calnorex.Game.Settings.Parsers.Dtos.Cinematics;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Models.Cinematics;

namespace Calnorex.Game.Settings.Parsers.Cinematics
{
    public class CinematicDefinitionMapper : IMapper<CinematicDefinition, CinematicConfigDto>
    {
        public virtual CinematicDefinition Map(CinematicConfigDto source)
        {
            // Only the lock is converted, through the shared LockMapper from MapperFactory; the
            // two strings pass unchanged.
            return new CinematicDefinition(
                source.Name, 
                source.TaskName,
                MapperFactory.Get<LockMapper>().Map(source.Lock));
        }
    }
}
