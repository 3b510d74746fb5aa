/*
 * Describes one event action read from string XML attributes, plus a float sample and a list of
 * key/value data children from the event namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Actions
{
	public class ActionDefinitionDto {

		public ActionDefinitionDto() 
		{
			// Sample starts at 1, and that value stays when the element has no "sample" attribute.
			Sample = 1;
		}

		[XmlAttribute(AttributeName = "id", Type=typeof(string))]
		public string Id {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "type", Type=typeof(string))]
		public string Type {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "name", Type=typeof(string))]
		public string Name {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "category", Type=typeof(string))]
		public string Category {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "action", Type=typeof(string))]
		public string Action {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "label", Type=typeof(string))]
		public string Label {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "value", Type=typeof(string))]
		public string Value {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "sample", Type=typeof(float))]
		public float Sample {
			get;
			set;
		}
		
		/// <summary>
		/// Repeated "data" child elements map into this list. It is a field with no initializer.
		/// </summary>
		[XmlElement(ElementName = "data", Namespace="http://www.calnorex.com/schema/game/event")]
		public List<ActionDataDto> Data;
	}
}
