/*
 * Describes one notification by its name, a class name read from the "class" attribute, and an
 * optional maximum amount.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos
{
	public class NotificationDefinitionDto
	{
	    public NotificationDefinitionDto() : base()
	    {
	        // MaxAmount is set to null, so an element without maxAmount leaves it null rather than
	        // 0.
	        MaxAmount = default(int?);
	    }
	    
	    [XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "class", Type = typeof(string))]
		public string ClassName { get; set; }

		[XmlAttribute(AttributeName = "maxAmount", Type = typeof(int?))]
		public int? MaxAmount { get; set; }
	}
}
