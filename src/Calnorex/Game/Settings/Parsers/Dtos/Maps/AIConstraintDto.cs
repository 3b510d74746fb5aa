/*
 * Holds the AI's random action chance, an integer read from random-action-chance.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class AIConstraintDto
	{
		public AIConstraintDto()
		{
		}

		[XmlAttribute(AttributeName="random-action-chance", Type=typeof(int))]
		public int RandomChance{ get; set; }
	}
}
