/*
 * Represents one view type with name and path attributes and a states wrapper listing its
 * ViewTypeStateDefinitionDto entries. The state list has no initializer, so it stays null until
 * set.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	public class ViewTypeDefinitionDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "path", Type = typeof(string))]
		public string Path
		{
			get;
			set;
		}

		[XmlArray(
			ElementName = "states",
			Namespace = GameSerializer.NAMESPACE_VIEW
		)]
		[XmlArrayItem(
			ElementName = "state",
			Namespace = GameSerializer.NAMESPACE_VIEW
		)]
		public List<ViewTypeStateDefinitionDto> States;
	}
}
