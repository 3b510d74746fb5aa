/*
 * Root of the rarity view config: a config element in the game view namespace whose rarities
 * wrapper holds one rarity element per RarityViewDto.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Rarities
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/view")]
    [XmlInclude(typeof(RarityViewGonfigDto))]
    public class RarityViewGonfigDto
    {
        [XmlArray(ElementName = "rarities", Namespace = "http://www.calnorex.com/schema/game/view", IsNullable = false)]
        [XmlArrayItem(ElementName = "rarity", Namespace = "http://www.calnorex.com/schema/game/view")]
        public List<RarityViewDto> Rarities;
    }
}
