/*
 * The tutorial mode of a mission: a list filled from repeated behaviuor elements in the maps
 * schema namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class TutorialConstraintDto
	{
		[XmlElement(Type=typeof(TutorialBehaviuorDto), ElementName="behaviuor", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<TutorialBehaviuorDto> Behaviuors;
		public TutorialConstraintDto()
		{
		}
	}
}
