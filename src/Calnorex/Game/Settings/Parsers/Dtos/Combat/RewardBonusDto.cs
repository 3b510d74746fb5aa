using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	/// <summary>
	/// Hero XP multiplier, stored as a float.
	/// </summary>
	public class RewardBonusDto : IUnitStatDto
	{
		[XmlAttribute(AttributeName = "heroXpFactor", Type = typeof(float))]
		public float HeroXpFactor { get; set; }
	}
}
