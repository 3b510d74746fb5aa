/*
 * XML shape of one character state: an int id, a name, transitions and task references.
 * CharacterStateDefinitionMapper maps the transitions and tasks in document order.
 * CharacterDefinitionMapper requires the id and the name to be unique within one character.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Calnorex.Commons.Settings.Parsers.Dtos.Tasks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Character
{
    [XmlInclude(typeof(CharacterStateDefinitionDto))]
    public class CharacterStateDefinitionDto
    {
        [XmlAttribute(AttributeName = "id", Type = typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        /// <summary>
        /// Each transition names its target state by int id through its to attribute.
        /// </summary>
        [XmlArray(ElementName = "transitions", Namespace = "http://www.calnorex.com/schema/game/character", IsNullable = false)]
        [XmlArrayItem("transition", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<CharacterTransitionStateDefinitionDto> Transitions;

        [XmlArray(ElementName = "tasks", Namespace = "http://www.calnorex.com/schema/game/character", IsNullable = false)]
        [XmlArrayItem("task", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<TaskRefDefinitionDto> Tasks;

    }
}
