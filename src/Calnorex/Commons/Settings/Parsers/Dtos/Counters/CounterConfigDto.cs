/*
 * Root DTO for counter configuration XML: a "config" element in the counter namespace holding one
 * "counters" group, which CounterSettingsParser.Map walks for counters and ranges.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Counters
{
	[XmlRoot (ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/counter")]
	[XmlInclude(Type=typeof(CounterConfigDto))]
	public class CounterConfigDto {

		[XmlAttribute (AttributeName="schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string xsiSchemaLocation = "schema/counter-config.xsd";

		[XmlElement(ElementName = "counters", Namespace="http://www.calnorex.com/schema/game/counter")]
		public CountersGroupDto CountersGroup;
	}
}
