/*
 * Root of a high-score config document. A config element in the high-score namespace holds a
 * highscores wrapper, whose highscore children fill HighScores.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Scores
{
	[XmlInclude(typeof(HighScoreConfigDto))]
	[XmlRoot(ElementName = "config", Namespace = Namespaces.HighScore)]
	public class HighScoreConfigDto
	{
		/// <summary>
		/// This maps to the schemaLocation attribute in the schema namespace. It defaults to the
		/// relative path schema/highscore-config.xsd.
		/// </summary>
		[XmlAttribute(AttributeName = "schemaLocation", Namespace = Namespaces.Schema)]
		public string xsiSchemaLocation = "schema/highscore-config.xsd";

		[XmlArray(ElementName = "highscores", Namespace = Namespaces.HighScore, IsNullable = false)]
		[XmlArrayItem(ElementName = "highscore", Namespace = Namespaces.HighScore)]
		public List<HighScoreDefinitionDto> HighScores;
	}
}
