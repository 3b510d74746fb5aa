/*
 * Maps a tasks DTO to a UnitViewTasksDefinition, with UnitViewTasksDefinition.Empty() standing in
 * for a missing section so callers need no null check.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	public class UnitViewTasksDefinitionMapper : IMapper, IMapper<UnitViewTasksDefinition,UnitViewTasksDefinitionDto>
	{
        public UnitViewTasksDefinition Map(UnitViewTasksDefinitionDto source)
        {
			if (source == null)
				return UnitViewTasksDefinition.Empty();

			// The eight task values pass through by position in the constructor's order, with no
			// defaults or validation applied.
			return new UnitViewTasksDefinition(
				source.Walk,
				source.WalkAttack,
                source.WalkBack,
				source.DeathTask,
                source.ResurrectByLives,
                source.ResurrectByGems,
                source.Presentation,
                source.Victory);
        }
    }
}
