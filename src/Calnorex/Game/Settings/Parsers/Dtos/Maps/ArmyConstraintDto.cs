/*
 * Constraints for an enemy army: one ai element plus any number of unit elements. Each unit
 * element adds one UnitConstraintDto to the list.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Maps
{
	public class ArmyConstraintDto
	{
		[XmlElement(Type=typeof(AIConstraintDto), ElementName="ai", Namespace="http://www.calnorex.com/schema/game/maps")]
		public AIConstraintDto AIConstraint;

		[XmlElement(Type=typeof(UnitConstraintDto), ElementName="unit", Namespace="http://www.calnorex.com/schema/game/maps")]
		public List<UnitConstraintDto> UnitConstraints;

		public ArmyConstraintDto ()
		{
		}
	}
}
