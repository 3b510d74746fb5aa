/*
 * Builds a SpellViewDefinition by keeping the DTO's code and mapping its nested attack view
 * through the AttackViewDefinitionMapper from MapperFactory.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units
{
    public class SpellViewDefinitionMapper : IMapper<SpellViewDefinition, SpellViewDefinitionDto>
    {
        #region IMapper implementation

        public SpellViewDefinition Map(SpellViewDefinitionDto source)
        {
            var attackViewDefinitionMapper = MapperFactory.Get<AttackViewDefinitionMapper>();
            var spell = new SpellViewDefinition (source.Code, attackViewDefinitionMapper.Map (source.Attack));
            return spell;
        }

        #endregion
    }
}
