/*
 * A time-based stat with a name and an integer incrementLapse, both read from attributes;
 * incrementLapse is 0 when its attribute is absent.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stats
{
	public class TimeBasedStatDto
	{
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "incrementLapse", Type = typeof(int))]
        public int IncrementLapse { get; set; }
	}
}
