/*
 * XML-bound root of the unit type list. It holds a default distance attribute and the repeated
 * type elements, each read into a UnitTypeDto.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class UnitTypesDto
    {
        [XmlAttribute(AttributeName = "defaultDistance")]
        public float DefaultDistance { get; set; }

        [XmlElement(ElementName = "type", Namespace = SettingNamespaces.Combats)]
        public List<UnitTypeDto> Types;
    }
}
