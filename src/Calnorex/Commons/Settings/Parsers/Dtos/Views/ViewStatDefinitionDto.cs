/*
 * Represents one stat of the view configuration with name, icon and atlas attributes; the icon and
 * atlas values land in IconName and AtlasName.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	public class ViewStatDefinitionDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "icon", Type = typeof(string))]
		public string IconName {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "atlas", Type = typeof(string))]
		public string AtlasName {
			get;
			set;
		}
	}
}
