/*
 * Display counterpart of SpellDefinitionDto: an integer code plus one nested attack element read
 * as AttackViewDto.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class SpellViewDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		[XmlElement(ElementName = "attack", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(AttackViewDto))]
		public AttackViewDto Attack;
	}
}
