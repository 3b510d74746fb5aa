/*
 * Holds one key/value pair, read from the string XML attributes "key" and "value", that belongs to
 * an action definition.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Actions
{
	public class ActionDataDto {

		public ActionDataDto() 
		{
		}

		[XmlAttribute(AttributeName = "key", Type=typeof(string))]
		public string Key {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "value", Type=typeof(string))]
		public string Value {
			get;
			set;
		}
	}
}
