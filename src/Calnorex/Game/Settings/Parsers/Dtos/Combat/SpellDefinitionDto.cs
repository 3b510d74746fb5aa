/*
 * Defines a spell by integer code, with an attack type string and one nested attack element read
 * as AttackDto.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class SpellDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code { get; set; }

		/// <summary>
		/// A public field mapping a single attack child, not a list.
		/// </summary>
		[XmlElement(ElementName = "attack", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(AttackDto))]
		public AttackDto Attack;

		[XmlAttribute(AttributeName = "attackType", Type = typeof(string))]
		public string AttackType { get; set; }
	}
}
