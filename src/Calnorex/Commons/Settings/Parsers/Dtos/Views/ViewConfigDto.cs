/*
 * Serves as the root of a view configuration: a config element in the view namespace holds three
 * wrapped lists, types of type entries, views of view entries and stats of stat entries, each
 * bound to its own DTO.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	[XmlRoot(
		ElementName = "config",
		Namespace = GameSerializer.NAMESPACE_VIEW
	)]
	[XmlInclude(typeof(ViewConfigDto))]
	public class ViewConfigDto
	{
		[XmlArray(
			ElementName = "types",
			Namespace = GameSerializer.NAMESPACE_VIEW,
			IsNullable = false
		)]
		[XmlArrayItem(
			ElementName = "type",
			Namespace = GameSerializer.NAMESPACE_VIEW
		)]
		public List<ViewTypeDefinitionDto> Types;

		/// <summary>
		/// Each view element becomes a ViewDefinitionDto, whose constructor gives it empty anchor
		/// and prefab lists.
		/// </summary>
		[XmlArray(
			ElementName = "views",
			Namespace = GameSerializer.NAMESPACE_VIEW,
			IsNullable = false
		)]
		[XmlArrayItem(
			ElementName = "view",
			Namespace = GameSerializer.NAMESPACE_VIEW
		)]
		public List<ViewDefinitionDto> Views;

		[XmlArray(
			ElementName = "stats",
			Namespace = GameSerializer.NAMESPACE_VIEW,
			IsNullable = false
		)]
		[XmlArrayItem(
			ElementName = "stat",
			Namespace = GameSerializer.NAMESPACE_VIEW
		)]
		public List<ViewStatDefinitionDto> Stats;
	}
}
