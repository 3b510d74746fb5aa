/*
 * XML-bound shape of one combat unit type. It holds a name attribute and any number of opponent
 * modifier elements in the combats namespace.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class UnitTypeDto
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        
        [XmlElement(ElementName = "modifier", Namespace = SettingNamespaces.Combats)]
        public List<OpponentModifierDto> OpponentModifier;
    }
}
