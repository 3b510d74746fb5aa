/*
 * Converts a PropertyDto into a PropertyDefinition by copying its Name and Value unchanged; Map is
 * virtual, so subclasses can change the conversion.
 */
using Calnorex.Commons.Models.Misc.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Misc;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Misc
{
    public class PropertyMapper : IMapper<PropertyDefinition, PropertyDto>
    {
        /// <see cref="IMapper.Map"/>
        public virtual PropertyDefinition Map(PropertyDto source)
        {
            return new PropertyDefinition(source.Name, source.Value);
        }
    }
}
