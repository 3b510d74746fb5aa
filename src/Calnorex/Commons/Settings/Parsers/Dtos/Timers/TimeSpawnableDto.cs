/*
 * Binds an optional time machine together with a string listing the actions that reset it.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Timers
{
    public class TimeSpawnableDto
    {
        [XmlElement(ElementName = "timemachine", Namespace="http://www.calnorex.com/schema/game/timer")]
        public TimeMachineDto TimeMachine { get; set; }

        /// <summary>
        /// The property is named DespawnActions, but its value is read from the resetOnActions
        /// attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "resetOnActions", Type = typeof(string))]
        public string DespawnActions { get; set; }
    }
}
