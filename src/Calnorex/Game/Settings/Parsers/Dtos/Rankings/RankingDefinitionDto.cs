/*
 * A ranking with an id, the number of users who receive a prize, and its reward entries, one entry
 * per rankReward element.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Rankings
{
	public class RankingDefinitionDto
	{
		[XmlElement(Type=typeof(RankingEntryDto), ElementName="rankReward")]
		public List<RankingEntryDto> Entries;

		public RankingDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="id", Type=typeof(int))]
		public int Id{ get; set; }

		/// <summary>
		/// Size is read from the usersWithPrize attribute.
		/// </summary>
		[XmlAttribute(AttributeName="usersWithPrize", Type=typeof(int))]
		public int Size{ get; set; }
	}
}
