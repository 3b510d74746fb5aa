/*
 * Holds the children of the "counters" element: repeated "counter" entries and repeated
 * "counter-range" entries. Both lists are iterated by CounterSettingsParser.Map.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Counters
{
	public class CountersGroupDto
	{
		[XmlElement(ElementName = "counter", Namespace="http://www.calnorex.com/schema/game/counter")]
		public List<CounterDefinitionDto> Counters;

		[XmlElement(ElementName = "counter-range", Namespace="http://www.calnorex.com/schema/game/counter")]
		public List<CounterRangeDto> CountersRanges;
	}
}
