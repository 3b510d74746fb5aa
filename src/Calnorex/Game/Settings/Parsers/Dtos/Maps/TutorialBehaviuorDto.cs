/*
 * One entry of a tutorial mode, identified by a string code.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class TutorialBehaviuorDto
	{
		public TutorialBehaviuorDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(string))]
		public string Code{ get; set; }
	}
}
