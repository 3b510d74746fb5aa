/*
 * Pairs a network name with a value string. It is the shape of every "id" child under achievements
 * and leaderboards.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Gaming
{
	public class IdDefinitionDto
	{
		public IdDefinitionDto() 
		{
		}

		[XmlAttribute (AttributeName="network", Type=typeof(string))]
		public string Network {
			get;
			set;
		}

		[XmlAttribute (AttributeName="value", Type=typeof(string))]
		public string Value {
			get;
			set;
		}
	}
}
