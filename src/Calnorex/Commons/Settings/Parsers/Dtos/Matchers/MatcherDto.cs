/*
 * Holds the rule elements of a matcher, each read from the matcher namespace into the Rules list.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Matchers
{
	public class MatcherDto
	{
        [XmlElement(ElementName = "rule", Namespace = Namespaces.Matcher)]
        public List<RuleDto> Rules;
	}
}
