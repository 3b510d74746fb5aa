/*
 * An initial item placed on a rack. It extends InitialItemDto with the clientId attribute, stored
 * as Id, and a stateId.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Xml.Attributes;
namespace Calnorex.Commons.Settings.Parsers.Dtos.Racks
{
	public class InitialRackItemDto : InitialItemDto
	{
        [XmlAttribute(AttributeName = "clientId", Type = typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "stateId", Type = typeof(int))]
        public int StateId { get; set; }
	}
}
