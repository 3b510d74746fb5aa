/*
 * Groups damage modifiers under a type name, and each repeated modifier child element becomes one
 * DamageModifierDto in the list.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class ModifierTypeDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		[XmlElement(ElementName = "modifier", Namespace = "http://www.calnorex.com/schema/game/combat", Type = typeof(DamageModifierDto))]
		public List<DamageModifierDto> OpponentModifier;
	}
}
