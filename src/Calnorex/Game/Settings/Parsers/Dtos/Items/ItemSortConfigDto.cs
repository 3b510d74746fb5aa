/*
 * Root of the item sort document, a config element in the item schema namespace. It holds the item
 * sort entries under a single items wrapper, with each item child becoming one entry.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;


namespace Calnorex.Game.Settings.Parsers.Dtos.Items
{
	[XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/item")]
	[XmlInclude(typeof(ItemSortConfigDto))]
	public class ItemSortConfigDto
	{
		[XmlArray(ElementName="items", Namespace="http://www.calnorex.com/schema/game/item", IsNullable=false)]
		[XmlArrayItem(ElementName="item", Namespace="http://www.calnorex.com/schema/game/item")]
		public List<ItemSortDefinitionDto> Items;

		public ItemSortConfigDto()
		{
		}
	}
}
