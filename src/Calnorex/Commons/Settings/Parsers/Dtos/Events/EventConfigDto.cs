/*
 * Root DTO for event configuration: a "config" element whose "events" wrapper holds repeated
 * "event" items, each read as an EventDefinitionDto.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Events
{
	[XmlRoot (ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/event")]
	[XmlInclude(typeof(EventConfigDto))]
	public class EventConfigDto {
		[XmlArray(ElementName = "events", Namespace="http://www.calnorex.com/schema/game/event", IsNullable=false),
		 XmlArrayItem(ElementName = "event", Namespace="http://www.calnorex.com/schema/game/event")]
		public List<EventDefinitionDto> Events;
	}
}
