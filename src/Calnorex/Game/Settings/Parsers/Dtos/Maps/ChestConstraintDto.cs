/*
 * Lists weighted resource entries for chest spawning, one entry per resource element.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class ChestConstraintDto
	{
		[XmlElement(Type=typeof(ResourceConstraintDto), ElementName="resource")]
		public List<ResourceConstraintDto> ResourcesConstraints;

		public ChestConstraintDto ()
		{
		}
	}
}
