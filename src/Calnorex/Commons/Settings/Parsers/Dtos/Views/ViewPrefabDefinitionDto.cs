/*
 * Represents one prefab-by-id entry of a view, pairing an integer item id with a prefab name and a
 * height, all read from attributes.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	public class ViewPrefabDefinitionDto
	{
		[XmlAttribute(AttributeName = "itemId", Type = typeof(int))]
		public int ItemId {
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "prefab", Type = typeof(string))]
		public string Prefab
		{
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "height", Type = typeof(int))]
		public int Height
		{
			get;
			set;
		}
	}
}
