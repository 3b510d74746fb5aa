/*
 * Holds how a status type is shown: its name, icon name, two optional flags for showing damage and
 * status, and an attack back color and attack icon color kept as strings.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class StatusTypeViewDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }
		
		[XmlAttribute(AttributeName = "iconName", Type = typeof(string))]
		public string IconName { get; set; }
		
		/// <summary>
		/// Both show flags are bool?, so unset is held apart from false.
		/// </summary>
		[XmlAttribute(AttributeName = "showDamage", Type = typeof(bool?))]
		public bool? ShowDamage { get; set; }
		
		[XmlAttribute(AttributeName = "showStatus", Type = typeof(bool?))]
		public bool? ShowStatus { get; set; }

		[XmlAttribute(AttributeName = "attackBackColor", Type = typeof(string))]
		public string AttackBackColor { get; set; }

		[XmlAttribute(AttributeName = "attackIconColor", Type = typeof(string))]
		public string AttackIconColor { get; set; }
	}
}
