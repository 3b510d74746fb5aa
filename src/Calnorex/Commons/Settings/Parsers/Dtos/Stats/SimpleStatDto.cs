/*
 * A simple stat with a name and an integer initial value, which is 0 when the initial attribute is
 * absent.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stats
{
	public class SimpleStatDto
	{
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "initial", Type = typeof(int))]
        public int Initial { get; set; }
	}
}
