/*
 * XML shape of one character manager: type and character attributes, a parameters list and a
 * spawn-conditions list. CharacterManagerDefinitionMapper maps the parameters with
 * TaskParameterDefinitionMapper and each spawn condition with ConditionDefinitionMapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;

namespace Calnorex.Game.Settings.Parsers.Dtos.Character
{
    [XmlInclude(typeof(CharacterManagerDefinitionDto))]
    public class CharacterManagerDefinitionDto
    {
        [XmlArray(ElementName = "parameters", Namespace = "http://www.calnorex.com/schema/game/character",
            IsNullable = false)]
        [XmlArrayItem("parameter", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<TaskParameterDefinitionDto> Parameters;

        // Spawn Conditions
        [XmlArray(ElementName = "spawn-conditions", Namespace = "http://www.calnorex.com/schema/game/character",
            IsNullable = false)]
        [XmlArrayItem("condition", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<ConditionDefinitionDto> Conditions;

        /// <summary>
        /// Type is the key CharacterSettingsParser uses for uniqueness across all managers.
        /// Character is carried along and appears in its duplicate-type message.
        /// </summary>
        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type { get; set; }

		[XmlAttribute(AttributeName = "character", Type = typeof(string))]
        public string Character { get; set; }
    }
}
