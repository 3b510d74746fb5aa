/*
 * Root of the sea combat view config: a config element in the seacombat namespace whose ships
 * wrapper lists one ship element per ShipViewDefinitionDto.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/seacombat")]
    [XmlInclude(typeof(SeaCombatViewConfigDto))]
    public class SeaCombatViewConfigDto
    {
        [XmlArray(ElementName = "ships", Namespace = "http://www.calnorex.com/schema/game/seacombat", IsNullable = false)]
        [XmlArrayItem(ElementName = "ship", Namespace = "http://www.calnorex.com/schema/game/seacombat")]
        public List<ShipViewDefinitionDto> Ships;
    }
}
