/*
 * Collects a unit's special skills, keyed by the Special name on each attack's view. Each entry
 * records the level where the skill first appears, its chance, and whether it came from a skill
 * entry, which is marked passive. The UnitDefinition overload walks levels one through max, and
 * the CombatStatsDefinition overload reads a single level. Both fill the dictionary through the
 * shared loader, which never overwrites a key that is already present.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.UI.Parts.Cards.Decorators
{
	public class UnitSpecialSkillInfo
	{
		/// <summary>
		/// These are the key names CardSkillsModelDecorator looks up in the returned dictionary.
		/// </summary>
		public static string SKILL1_NAME = "Skill1";
		public static string SKILL2_NAME = "Skill2";
		public UnitSpecialSkillInfo(AttackDefinition attackDef, int unlockLevel, float chance, bool passive)
		{
			AttackDef = attackDef;
			UnlockLevel = unlockLevel;
			Chance = chance;
			Passive = passive;
			// The status type is taken once, from the attack definition, at construction.
			StatusType = attackDef.GetStatusType();
		}

		public AttackDefinition AttackDef { get; private set; }
		public int UnlockLevel { get; private set; }
		public float Chance { get; private set; }
		public bool Passive { get; private set; }
		public StatusTypeViewDefinition StatusType { get; private set; }

		public static Dictionary<string, UnitSpecialSkillInfo> GetSpecialSkillInfos(UnitDefinition unitDefinition)
		{
			var result = new Dictionary<string, UnitSpecialSkillInfo>();
			var itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// Without a leveler, only level 1 is read.
			var maxLevel = itemFacade.HasLeveler(unitDefinition.Code) ? itemFacade.GetUnitMaxLevel(unitDefinition.Code) : 1;
			for (var i = 0; i < maxLevel; i++)
			{
				var targetLevel = i + 1;
				var statDef = unitDefinition.GetLevelStats(targetLevel);
				LoadSpecialSkillInfos(result, statDef);
			}

			return result;
		}

		public static Dictionary<string, UnitSpecialSkillInfo> GetSpecialSkillInfos(CombatStatsDefinition levelDefinition)
		{
			var result = new Dictionary<string, UnitSpecialSkillInfo>();
			LoadSpecialSkillInfos(result, levelDefinition);
			return result;
		}

		private static void LoadSpecialSkillInfos(Dictionary<string, UnitSpecialSkillInfo> skills, CombatStatsDefinition levelDefinition)
		{
			foreach(var attackDef in levelDefinition.Attacks)
			{
				// Attacks with no special view name are skipped and never reach the dictionary.
				if(!attackDef.View.HasSpecial) continue;
				// We only care about unique skills.
				if(!skills.ContainsKey(attackDef.View.Special))
				{
					skills[attackDef.View.Special] = new UnitSpecialSkillInfo(attackDef, levelDefinition.Level, attackDef.Chance, false);
				}
			}

			foreach(var skillDef in levelDefinition.Skills)
			{
				// Skill entries are read after attacks. So within one level, when an attack and a
				// skill share a Special name, the attack's entry stays and is marked not passive.
				if(skillDef.MainAttack == null || !skillDef.MainAttack.View.HasSpecial) continue;
				// We only care about unique skills.
				if(!skills.ContainsKey(skillDef.MainAttack.View.Special))
				{
					skills[skillDef.MainAttack.View.Special] = new UnitSpecialSkillInfo(skillDef.MainAttack, levelDefinition.Level, skillDef.Chance, true);
				}
			}
		}
	}
}
