/*
 * Names the task a unit view runs for each state, such as walking, death, resurrection,
 * presentation and victory. Every value is a plain string taken from one XML attribute.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class UnitViewTasksDefinitionDto
	{
		public UnitViewTasksDefinitionDto()
		{
		}

		[XmlAttribute(AttributeName="walk", Type=typeof(string))]
		public string Walk{ get; set; }

		[XmlAttribute(AttributeName="walkAttack", Type=typeof(string))]
		public string WalkAttack{ get; set; }

		[XmlAttribute(AttributeName="walkBack", Type=typeof(string))]
		public string WalkBack{ get; set; }

		/// <summary>
		/// The property is DeathTask, but the XML attribute is death.
		/// </summary>
		[XmlAttribute(AttributeName="death", Type=typeof(string))]
		public string DeathTask{ get; set; }

		/// <summary>
		/// Resurrection has two separate task names: one for resurrecting by lives and one for
		/// resurrecting by gems.
		/// </summary>
		[XmlAttribute(AttributeName="resurrectByLives", Type=typeof(string))]
		public string ResurrectByLives{ get; set; }

		[XmlAttribute(AttributeName="resurrectByGems", Type=typeof(string))]
		public string ResurrectByGems{ get; set; }

		[XmlAttribute(AttributeName="presentation", Type=typeof(string))]
		public string Presentation{ get; set; }

		[XmlAttribute(AttributeName="victory", Type=typeof(string))]
		public string Victory{ get; set; }
	}
}
