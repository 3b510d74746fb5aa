/*
 * One matcher rule, made of a key, an operator string and a values string. All three are kept
 * exactly as the attribute text, with no parsing in this class.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Matchers
{
	public class RuleDto
	{
        [XmlAttribute(AttributeName = "key", Type = typeof(string))]
        public string Key { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }

        [XmlAttribute(AttributeName = "values", Type = typeof(string))]
        public string Values { get; set; }
	}
}
