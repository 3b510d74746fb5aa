/*
 * Assembles a MissionDefinition from its DTO by running the tutorial, enemy army and combat
 * constraint mappers and resolving the mission type by name. The visibility lock is attached after
 * construction.
 */
using System;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;

namespace Calnorex.Game.Settings.Parsers.Mappers.Maps
{
    public class MissionDefinitionMapper : IMapper<MissionDefinition, MissionDefinitionDto>
    {
        public MissionDefinition Map(MissionDefinitionDto dto)
        {
            var tutorialConstraint = MapperFactory.Get<TutorialConstraintMapper>().Map(dto.TutorialConstraint);
            var armyConstraint = MapperFactory.Get<ArmyConstraintMapper>().Map(dto.EnemyConstraint);
            var combatConstraint = MapperFactory.Get<CombatConstraintMapper>().Map(dto.CombatConstraint);
            // The combat constraint takes its wave count from the enemy army, so the army must be
            // mapped before this line; the tutorial constraint may be null when the DTO has none.
            combatConstraint.WavesCount = armyConstraint.GetWavesCount();

            var result = new MissionDefinition(dto.Code, dto.ItemId, MissionType.GetByName(dto.Type), dto.ChestProbabilityModifier, dto.UserStartChance, tutorialConstraint, combatConstraint, armyConstraint);
            result.VisibilityLock = MapperFactory.Get<LockMapper>().Map(dto.VisibilityLock);
            return result;
        }
    }
}
