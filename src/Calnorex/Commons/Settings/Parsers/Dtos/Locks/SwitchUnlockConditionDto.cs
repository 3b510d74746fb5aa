/*
 * Maps a switch lock condition to a switch name and an enabled flag.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class SwitchUnlockConditionDto: IUnlockConditionDto
	{
        public SwitchUnlockConditionDto()
        {
            // Enabled starts true, so an element that omits "enabled" is read as enabled. Only an
            // explicit false turns it off.
            Enabled = true;
        }
        
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "enabled", Type = typeof(bool))]
        public bool Enabled { get; set; }
	}
}
