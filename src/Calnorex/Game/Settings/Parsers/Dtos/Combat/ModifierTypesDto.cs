/*
 * Collects the repeated type elements of the combat namespace into a list of ModifierTypeDto.
 */
using Calnorex.Commons.Xml.Attributes;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class ModifierTypesDto
	{
		[XmlElement(ElementName = "type", Namespace = "http://www.calnorex.com/schema/game/combat")]
		public List<ModifierTypeDto> Types;
	}
}
