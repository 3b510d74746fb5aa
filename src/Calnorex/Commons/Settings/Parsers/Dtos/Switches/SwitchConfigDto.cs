/*
 * Root binding for the switch configuration, a config element holding a list of switch
 * definitions, all in the switch namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Switches
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/switch")]
    [XmlInclude(typeof(SwitchConfigDto))]
    public class SwitchConfigDto
    {
        /// <summary>
        /// The switches element wraps one switch element per entry, and each becomes a
        /// SwitchDefinitionDto in this public field.
        /// </summary>
        [XmlArray(ElementName = "switches",
           Namespace = "http://www.calnorex.com/schema/game/switch",
           IsNullable = false)]
        [XmlArrayItem(ElementName = "switch",
            Namespace = "http://www.calnorex.com/schema/game/switch")]
        public List<SwitchDefinitionDto> Switches;
    }
}
