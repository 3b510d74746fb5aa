/*
 * Represents one state of a view type, giving its name, a strategy name and a controller name as
 * plain string attributes.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	public class ViewTypeStateDefinitionDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "strategy", Type = typeof(string))]
		public string Strategy
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "controller", Type = typeof(string))]
		public string Controller {
			get;
			set;
		}
	}
}
