using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Combat.Domain.StatsManagement;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class UnitSpeedDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "value", Type = typeof(float))]
		public float Value { get; set; }
	}
}
