/*
 * Assigns a sort index to the item with a given code; both values are integer attributes.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Items
{
	public class ItemSortDefinitionDto
	{
		public ItemSortDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }

		[XmlAttribute(AttributeName="index", Type=typeof(int))]
		public int Index{ get; set; }
	}
}
