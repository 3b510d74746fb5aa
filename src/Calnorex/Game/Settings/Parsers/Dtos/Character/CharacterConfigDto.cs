/*
 * Root shape the XML serializer reads for the character settings file: a config element in the
 * character schema namespace. It holds three wrapped lists: characters, managers and
 * start-conditions. CharacterSettingsParser consumes each list in turn.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Calnorex.Game.Settings.Parsers.Dtos.Condition;

namespace Calnorex.Game.Settings.Parsers.Dtos.Character
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/character")]
    [XmlInclude(typeof (CharacterConfigDto))]
    public class CharacterConfigDto
    {
        /// <summary>
        /// Each XmlArray names the wrapper element and each XmlArrayItem names the child element,
        /// both in the same namespace. A child element in a different namespace is not matched into
        /// these lists.
        /// </summary>
        [XmlArray(ElementName = "characters",Namespace = "http://www.calnorex.com/schema/game/character", IsNullable = false)]
        [XmlArrayItem("character", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<CharacterDefinitionDto> CharacterDefinitions;

        //Character Manager Definition
        [XmlArray(ElementName = "managers", Namespace = "http://www.calnorex.com/schema/game/character", IsNullable = false)]
        [XmlArrayItem("manager", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<CharacterManagerDefinitionDto> ManagerDefinitions;

        [XmlArray(ElementName = "start-conditions", Namespace = "http://www.calnorex.com/schema/game/character",
            IsNullable = false)]
        [XmlArrayItem("condition", Namespace = "http://www.calnorex.com/schema/game/character")]
        public List<ConditionDefinitionDto> StartConditions;
    }
}
