/*
 * Holds the settings of one custom combat as XML attributes: the two team names, terrain code,
 * mission type, the user's start chance, optional flags that switch steps of the combat flow on or
 * off, an AI name for each side, and an end-world target with its tag. Each property is mapped to
 * the attribute named in its tag. Most flags are bool?, so each one has three states: true, false
 * or unset (null).
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
	public class CustomCombatDto
	{
		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name { get; set; }

		/// <summary>
		/// Nullable, so "no seed" can be held apart from a seed of 0.
		/// </summary>
		[XmlAttribute(AttributeName = "randomSeed", Type = typeof(int?))]
		public int? RandomSeed { get; set; }

		[XmlAttribute(AttributeName = "userTeam", Type = typeof(string))]
		public string UserTeam { get; set; }

		[XmlAttribute(AttributeName = "opponentTeam", Type = typeof(string))]
		public string OpponentTeam { get; set; }

		/// <summary>
		/// TerrainCode and UserStartChance are plain ints, unlike RandomSeed, so they have no unset
		/// state and read 0 on a new instance.
		/// </summary>
		[XmlAttribute(AttributeName = "terrainCode", Type = typeof(int))]
		public int TerrainCode { get; set; }

		[XmlAttribute(AttributeName = "missionType", Type = typeof(string))]
		public string MissionType { get; set; }

		[XmlAttribute(AttributeName = "userStartChance", Type = typeof(int))]
		public int UserStartChance { get; set; }

		/// <summary>
		/// From here the flags are bool?, so an unset flag stays null rather than false.
		/// </summary>
		[XmlAttribute(AttributeName = "deployingDefense", Type = typeof(bool?))]
		public bool? DeployingDefense { get; set; }

		[XmlAttribute(AttributeName = "presentHero", Type = typeof(bool?))]
		public bool? PresentHero { get; set; }

		[XmlAttribute(AttributeName = "skipDeploy", Type = typeof(bool?))]
		public bool? SkipDeploy { get; set; }

		[XmlAttribute(AttributeName = "skipCoinFlip", Type = typeof(bool?))]
		public bool? SkipCoinFlip { get; set; }

		[XmlAttribute(AttributeName = "skipResults", Type = typeof(bool?))]
		public bool? SkipResults { get; set; }

		[XmlAttribute(AttributeName = "hideHUD", Type = typeof(bool?))]
		public bool? HideHUD { get; set; }

		[XmlAttribute(AttributeName = "hideRules", Type = typeof(bool?))]
		public bool? HideRules { get; set; }

		[XmlAttribute(AttributeName = "hideHeroXP", Type = typeof(bool?))]
		public bool? HideHeroXP { get; set; }

		[XmlAttribute(AttributeName = "useServer", Type = typeof(bool?))]
		public bool? UseServer { get; set; }

		[XmlAttribute(AttributeName = "userAI", Type = typeof(string))]
		public string UserAI { get; set; }

		[XmlAttribute(AttributeName = "opponentAI", Type = typeof(string))]
		public string OpponentAI { get; set; }

		/// <summary>
		/// Nullable like RandomSeed, while the two AI names beside it are strings that may simply
		/// be null.
		/// </summary>
		[XmlAttribute(AttributeName = "opponentAIRandomChance", Type = typeof(int?))]
		public int? OpponentAIRandomChance { get; set; }

		[XmlAttribute(AttributeName = "endWorldTarget", Type = typeof(string))]
		public string EndWorldTarget { get; set; }

		[XmlAttribute(AttributeName = "endWorldTargetTag", Type = typeof(string))]
		public string EndWorldTargetTag { get; set; }
	}
}
