/*
 * Lists the sound ids a unit view uses for each event, one string per XML attribute. The ids are
 * kept as raw strings, and nothing here resolves or checks them.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class UnitViewSoundsDefinitionDto
	{
		public UnitViewSoundsDefinitionDto()
		{
		}

		/// <summary>
		/// Each of the eight ids is independent of the others. The constructor sets no defaults, so
		/// any id the reader does not assign stays null.
		/// </summary>
		[XmlAttribute(AttributeName="deploySoundId", Type=typeof(string))]
		public string DeploySoundId{ get; set; }

		[XmlAttribute(AttributeName="walkSoundId", Type=typeof(string))]
		public string WalkSoundId{ get; set; }

		[XmlAttribute(AttributeName="deathSoundId", Type=typeof(string))]
		public string DeathSoundId{ get; set; }

		[XmlAttribute(AttributeName="fallSoundId", Type=typeof(string))]
		public string FallSoundId{ get; set; }

		[XmlAttribute(AttributeName="hitSoundId", Type=typeof(string))]
		public string HitSoundId{ get; set; }

		[XmlAttribute(AttributeName="getHitSoundId", Type=typeof(string))]
		public string GetHitSoundId{ get; set; }

		[XmlAttribute(AttributeName="criticalSoundId", Type=typeof(string))]
		public string CriticalSoundId{ get; set; }

		[XmlAttribute(AttributeName="jumpSoundId", Type=typeof(string))]
		public string JumpSoundId{ get; set; }
	}
}
