/*
 * Describes one event: a name and source, an optional matcher from the matcher namespace, and a
 * list of actions, each read as an ActionDefinitionDto.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Actions;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Events
{
	public class EventDefinitionDto {
		 [XmlAttribute(AttributeName="name", Type=typeof(string))]
		public string Name {
			get;
			set;
		}
		
		[XmlAttribute(AttributeName="source", Type=typeof(string))]
		public string Source {
			get;
			set;
		}
		
		[XmlElement(ElementName = "matcher", Namespace="http://www.calnorex.com/schema/game/matcher")]
		public MatcherDto Matcher {
			get;
			set;
		}
		
		/// <summary>
		/// XmlArray together with XmlArrayItem means the "action" elements sit inside a single
		/// "actions" element, not directly under the event.
		/// </summary>
		[XmlArray(ElementName = "actions", Namespace="http://www.calnorex.com/schema/game/event", IsNullable=false),
		XmlArrayItem(ElementName = "action", Namespace="http://www.calnorex.com/schema/game/event")]
		public List<ActionDefinitionDto> Actions;
	}
}
