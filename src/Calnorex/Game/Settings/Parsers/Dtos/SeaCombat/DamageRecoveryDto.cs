/*
 * Damage recovery skill settings of a ship, read as floats from the min_hp and duration
 * attributes.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
	public class DamageRecoveryDto : IShipSkillDto
	{
		[XmlAttribute(AttributeName = "min_hp", Type = typeof(float))]
		public float MinHP { get; set; }

		[XmlAttribute(AttributeName = "duration", Type = typeof(float))]
		public float Duration { get; set; }

	}
}
