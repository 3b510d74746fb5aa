/*
 * XML shape of one character: type, view-path and item-code attributes, plus a states wrapper
 * holding state elements. CharacterDefinitionMapper turns it into a CharacterDefinition and
 * rejects duplicate state ids or names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Calnorex.Game.Settings.Parsers.Dtos.Character
{
    [XmlInclude(typeof (CharacterDefinitionDto))]
    public class CharacterDefinitionDto
    {
        [XmlAttribute(AttributeName = "type", Type = typeof (string))]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "view-path", Type = typeof (string))]
        public string ViewPath { get; set; }

        /// <summary>
        /// The item-code attribute must parse as an int, or deserialization fails.
        /// </summary>
        [XmlAttribute(AttributeName = "item-code", Type = typeof(int))]
        public int ItemCode { get; set; }

        [XmlArray(ElementName = "states", Namespace = "http://www.calnorex.com/schema/game/character", IsNullable = false)]
        [XmlArrayItem("state", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<CharacterStateDefinitionDto> States;
    }
}
