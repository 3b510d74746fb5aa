/*
 * Builds a table of a unit's attacks keyed by attack name, each with the level where it first
 * appears. The definition overload scans the stats of every level. The Unit overload starts from
 * that table and attaches the unit's live Attack objects, so an entry without a live attack
 * reports no cooldown and no SP cost.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.UI.Parts.Cards.Decorators
{
	public class UnitAttackInfo
	{
		public UnitAttackInfo(AttackDefinition definition, int unlockLevel)
		{
			Definition = definition;
			UnlockLevel = unlockLevel;
		}

		public Attack Attack { get; private set; }
		public AttackDefinition Definition { get; private set; }
		public int UnlockLevel { get; private set; }

		public bool HasAttack { get { return Attack != null; } }
		public bool IsOnCooldown { get { return HasAttack && Attack.IsOnCooldown; } }
		public bool HasSPCost { get { return HasAttack && Attack.Definition.HasSpCost; } }

		public void SetAttack(Attack attack)
		{
			Attack = attack;
			// Definition is replaced by the live attack's definition, so after this call it
			// matches Attack.Definition.
			Definition = attack.Definition;
		}

		public static Dictionary<string, UnitAttackInfo> GetAttackInfos(Unit unit)
		{
			var result = GetAttackInfos(unit.Definition);
			foreach(var attack in unit.Attacks)
			{
				if(result.ContainsKey(attack.Definition.Name))
				{
					result[attack.Definition.Name].SetAttack(attack);
				}
				else
				{
					// An attack the unit has that no level stats list is still included, with
					// unlock level 1.
					var info = new UnitAttackInfo(attack.Definition, 1);
					info.SetAttack(attack);
					result[attack.Definition.Name] = info;
				}
			}

			return result;
		}

		public static Dictionary<string, UnitAttackInfo> GetAttackInfos(UnitDefinition unitDefinition)
		{
			var result = new Dictionary<string, UnitAttackInfo>();
			var itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// A unit without a leveler is scanned at level 1 only.
			var maxLevel = itemFacade.HasLeveler(unitDefinition.Code) ? itemFacade.GetUnitMaxLevel(unitDefinition.Code) : 1;
			for (var i = 0; i < maxLevel; i++)
			{
				var targetLevel = i + 1;
				var statDef = unitDefinition.GetLevelStats(targetLevel);
				foreach(var attackDef in statDef.Attacks)
				{
					// We only care about unique skills.
					if(!result.ContainsKey(attackDef.Name))
					{
						// The first appearance wins: an attack listed at levels 3 and 5 keeps the
						// Level of the level-3 stats as its unlock level.
						result[attackDef.Name] = new UnitAttackInfo(attackDef, statDef.Level);
					}
				}
			}

			return result;
		}
	}
}
