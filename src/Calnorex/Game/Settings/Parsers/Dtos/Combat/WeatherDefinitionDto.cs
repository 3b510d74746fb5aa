/*
 * Defines one weather by its integer code and the skills tied to it.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class WeatherDefinitionDto
	{
		/// <summary>
		/// The skills sit inside a skills wrapper element, and each skill child becomes one
		/// SkillDto.
		/// </summary>
		[XmlArray(ElementName="skills", Namespace="http://www.calnorex.com/schema/game/combat", IsNullable=false)]
		[XmlArrayItem(ElementName="skill", Namespace="http://www.calnorex.com/schema/game/combat")]
		public List<SkillDto> Skills;

		public WeatherDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="code", Type=typeof(int))]
		public int Code{ get; set; }
	}
}
