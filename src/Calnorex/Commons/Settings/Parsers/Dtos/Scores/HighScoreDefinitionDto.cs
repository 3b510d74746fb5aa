/*
 * Defines one high score by an integer code, a name and a periodicity string. It also has an
 * optional matcher element from the matcher namespace, whose rules are held in MatcherDto.
 */
using System;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Scores
{
	public class HighScoreDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(Int32))]
		public Int32 Code { get; set; }

		[XmlAttribute(AttributeName = "name", Type = typeof(String))]
		public String Name { get; set; }

		[XmlAttribute(AttributeName = "periodicity", Type = typeof(String))]
		public String Periodicity { get; set; }

		[XmlElement(ElementName = "matcher", Namespace = Namespaces.Matcher)]
		public MatcherDto Matcher { get; set; }
	}
}
