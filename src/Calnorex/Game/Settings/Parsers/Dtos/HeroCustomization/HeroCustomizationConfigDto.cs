/*
 * Root of the hero customization document, an element named config in the hero schema namespace.
 * It holds two lists of the same color type, one for skin colors and one for hair colors. Each
 * list has its own wrapper element, and its entries are color children.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.HeroCustomization
{
	[XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/hero")]
	[XmlInclude(typeof(HeroCustomizationConfigDto))]
	public class HeroCustomizationConfigDto
	{
		[XmlArray(ElementName="skinColors", Namespace="http://www.calnorex.com/schema/game/hero", IsNullable=false)]
		[XmlArrayItem(ElementName="color", Namespace="http://www.calnorex.com/schema/game/hero")]
		public List<HeroCustomizationColorConfigDto> SkinColors;

		[XmlArray(ElementName="hairColors", Namespace="http://www.calnorex.com/schema/game/hero", IsNullable=false)]
		[XmlArrayItem(ElementName="color", Namespace="http://www.calnorex.com/schema/game/hero")]
		public List<HeroCustomizationColorConfigDto> HairColors;

		public HeroCustomizationConfigDto()
		{
		}
	}
}
