/*
 * XML shape of one state transition: to and postTo int attributes and a conditions list.
 * CharacterStateTransitionDefinitionMapper maps the conditions in order and keeps To as the target
 * state id.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;

namespace Calnorex.Game.Settings.Parsers.Dtos.Character
{
    [XmlInclude(typeof(CharacterTransitionStateDefinitionDto))]
    public class CharacterTransitionStateDefinitionDto
    {
        [XmlAttribute(AttributeName = "to", Type = typeof(int))]
        public int To { get; set; }

        [XmlAttribute(AttributeName = "postTo", Type = typeof(int))]
        public int PostTo { get; set; }

        /// <summary>
        /// Unlike condition properties, transition conditions sit inside a conditions wrapper
        /// element.
        /// </summary>
        [XmlArray(ElementName = "conditions", Namespace = "http://www.calnorex.com/schema/game/character",IsNullable = false)]
        [XmlArrayItem("condition", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<ConditionDefinitionDto> Conditions;


    }
}
