/*
 * An unlock condition tied to a single location, kept as the raw string from the location
 * attribute.
 */
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Dtos.Locks
{
	public class WorldUnlockConditionDto : IUnlockConditionDto
	{
		public WorldUnlockConditionDto()
		{
		}

		[XmlAttribute(AttributeName="location", Type=typeof(string))]
		public string Location{ get; set; }
	}
}
