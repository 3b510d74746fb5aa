/*
 * Models one combat attack: it picks target squads, resolves hits, damage and statuses against
 * their units, and tracks a cooldown counter. Create builds either the base class or a subclass
 * named in the definition. A caller gets squads through GetTargetSquads, passes them to
 * PerformAttack, and calls Update to count the cooldown down. Subclasses can change targeting and
 * base damage by overriding SelectTarget and GetBaseDamage.
 */
namespace Calnorex.Game.Models.Units {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	
	using Calnorex.Commons.Injection;
	using Calnorex.Commons.Services.Randoms;
	using Calnorex.Commons.Utils.Reflection;
	
	using Calnorex.Game.Combat;
	using Calnorex.Game.Combat.QTE;
	using Calnorex.Game.Models.Maps.Definitions;
	using Definitions;
	using Skills;
	using Statuses;
	
	public class Attack {
		/// <summary>
		/// Remaining cooldown steps: Use sets this to Definition.Cooldown, and each Update lowers
		/// it by one, never below 0.
		/// </summary>
		private int cooldownCounter;
		
		public Attack() {
		}
		
		/// <summary>
		/// An empty AttackClass gives a plain Attack. Otherwise the name is prefixed with Unit's
		/// namespace and instantiated by reflection, so the class needs a parameterless constructor
		/// and must derive from Attack, or the cast throws.
		/// </summary>
		public static Attack Create(AttackDefinition definition) {
			Attack attack = null;
			
			if (string.IsNullOrEmpty(definition.AttackClass)) {
				attack = new Attack();
			}
			else {
				var fullAttackClass = typeof(Unit).Namespace + "." + definition.AttackClass;
				attack = (Attack) Activator.CreateInstance(ReflectionHelper.GetCustomType(fullAttackClass));
			}
			
			attack.Definition = definition;
			attack.cooldownCounter = 0;
			
			return attack;
		}
		
		public AttackDefinition Definition { get; private set; }

		/// <summary>
		/// Falls from 1 right after use down to 0: with Cooldown 4 it reads 1, then 0.75 after one
		/// Update.
		/// </summary>
		public float CooldownRatio { get { return (float) this.cooldownCounter / Definition.Cooldown; } }
		public bool IsOnCooldown { get { return this.cooldownCounter > 0; } }

		CombatManager combatManager { get { return Context.Instance.GetObject<CombatManager>("combatManager"); } }
		SquadsManager SquadsManager { get { return this.combatManager.SquadsManager; } }
		RandomService CombatRandom { get { return this.combatManager.CombatRandomService; } }
		
		void Use() {
			this.cooldownCounter = Definition.Cooldown;
		}
		
		public void Update () {
			this.cooldownCounter = Mathf.Max(0, this.cooldownCounter - 1);
		}
		
		public List<CombatSquad> GetTargetSquads(Spell spell) {
			return GetTargetSquads(spell.Team);
		}
		
		public List<CombatSquad> GetTargetSquads(CombatSquad attacker) {
			if (Definition.TargetType == TargetType.Self) {
				return new List<CombatSquad> { attacker };
			}
			return GetTargetSquads(attacker.Team);
		}
		
		/// <summary>
		/// Opponent targets come from the other side, Ally targets from the given team and Both
		/// targets from all squads; Self and any other target type give an empty list here.
		/// </summary>
		public List<CombatSquad> GetTargetSquads(UnitTeam team) {
			var targets = new List<CombatSquad>();

			if (this.Definition.TargetType == TargetType.Opponent) {
				// The defending team attacks the attackers; every other team attacks the defenders.
				var targetsTeam = team == UnitTeam.Defender ? UnitTeam.Attacker : UnitTeam.Defender;

				var squads = this.SquadsManager.GetSquads(targetsTeam, false, false).ToList();

				// The manager's TargetSquad, when set, is always the first target and is removed
				// from the random pool so it cannot be picked twice.
				if (this.SquadsManager.TargetSquad != null) {
					targets.Add(this.SquadsManager.TargetSquad);
					squads.Remove(this.SquadsManager.TargetSquad);
				}

				// Each pick is removed from the pool, so targets are distinct and the list ends
				// shorter than TargetsCount when squads run out.
				while (targets.Count < Definition.TargetsCount && squads.Count > 0) {
					var squad = this.SelectTarget(squads);
					targets.Add(squad);
					squads.Remove(squad);
				}
			} else if (this.Definition.TargetType == TargetType.Ally) {
				var squads = this.SquadsManager.GetSquads(team, false, false).ToList();

				while (targets.Count < Definition.TargetsCount && squads.Count > 0) {
					var squad = this.SelectTarget(squads);
					targets.Add(squad);
					squads.Remove(squad);
				}
			} else if (this.Definition.TargetType == TargetType.Both) {
				var squads = this.SquadsManager.GetSquads(UnitTeam.Both, false, false).ToList();

				while (targets.Count < Definition.TargetsCount && squads.Count > 0) {
					var squad = this.SelectTarget(squads);
					targets.Add(squad);
					squads.Remove(squad);
				}
			}

			return targets;
		}

		protected virtual CombatSquad SelectTarget(List<CombatSquad> targets) {
			return targets[this.CombatRandom.Between(0, targets.Count - 1)];
		}

		/// <summary>
		/// Works in two passes. First every target is marked as waiting and its hit and damage are
		/// rolled. Then, after the attacker gains SP, damage and statuses are applied, so no roll
		/// sees effects from the same attack. The cooldown starts only at the end.
		/// </summary>
		public AttackResult PerformAttack(Unit attacker, List<CombatSquad> targetSquads, AttackSkill fromSkill, QTEInfo qte) {
			var units = targetSquads.GetSquadsUnits().ToArray();
			
			var result = new AttackResult(attacker, units, this, fromSkill);
			
			foreach (var target in result.To) {
				target.WaitingToGetHit = true;
				var hit = new HitResult{
					Critical = false,
					Succeded = ComputeSucceded(attacker, target),
					Damage = null
				};
				
				if (Definition.HasDamage) {
					// Buffs skip the hit and immunity checks and always get an amount.
					if (Definition.IsBuff) {
						// Buff amounts are drawn with min and max passed in that order.
						hit.Damage = this.CombatRandom.Between(Definition.MinDamage.Value, Definition.MaxDamage.Value);
					} else if (hit.Succeded) {
						if (target.IsImmune(Definition.DamageTypes)) {
							hit.Immune = true;
						} else {
							hit.Damage = GetAttackDamage(attacker, target, qte, out hit.Critical);
						}
					}
				}
				result.Hit[target] = hit;
			}
			
			// A null attacker is allowed throughout; it grants no SP and no attacker bonuses.
			if (attacker != null) {
				attacker.Player.AddSp(Definition.Sp);
			}
			
			foreach (var target in result.To) {
				var hit = result.Hit[target];
				
				if (hit.Succeded) {
					if (hit.Damage != null) {
						target.ReceiveDamage(hit.Damage.Value);
					}
					
					foreach (var status in Definition.Statuses) {
						// Once the target stops accepting new statuses, the remaining ones are
						// skipped.
						if (!target.GetStatusCanReceiveNewStatuses()) {
							break;
						}
						
						// An immunity only marks the hit and moves on to the next status.
						if (target.IsImmune(status.DamageTypes) || target.IsStatusImmune(status.Type, true)) {
							hit.Immune = true;
						} else if (this.combatManager.TestPercentage(status.Chance)) {
							target.AddStatus(status);
						}
					}
					
					hit.AttackStatuses = new List<Status>(target.GetNewStatuses());
					result.Hit[target] = hit;
					
					if (target.Dead) {
						target.squad.SquadModelDied();
					}
				}
			}
			
			Use();
			
			return result;
		}
		
		/// <summary>
		/// Damage-free attacks, buffs and targets that cannot evade always hit. Otherwise the miss
		/// chance is evasion minus precision minus attacker bonuses, so evasion 30, precision 10
		/// and bonus 5 give a 15% miss chance.
		/// </summary>
		public bool ComputeSucceded(Unit attacker, Unit attackTarget) {
			if (Definition.HasDamage == false || Definition.IsBuff || attackTarget.GetStatusCanEvade() == false) {
				return true; 
			}
			var fail = attackTarget.GetEvasionBonuses() - Definition.Precision - (attacker != null ? attacker.GetPrecisionBonuses() : 0);
			return this.combatManager.TestPercentage(fail) == false;
		}

		/// <summary>
		/// Critical chance is the definition's chance plus attacker bonus and target weakness,
		/// minus critical resistance. The CriticalMatch rule forces a critical, but only when
		/// CriticalChance is above 0 and the target is not immune to critical damage.
		/// </summary>
		int GetAttackDamage(Unit attacker, Unit attackTarget, QTEInfo qte, out bool critical) {
			critical = false;
			
			float criticalMultiplier = 1f;
			float criticalRand;
			
			if (Definition.CriticalChance > 0 && !attackTarget.IsImmune(DamageType.Critical)) {
				criticalRand = Definition.CriticalChance 
								+ (attacker != null ? attacker.GetCriticalBonuses() : 0) 
								+ attackTarget.GetCriticalWeakness() 
								- attackTarget.GetDamageResistanceModWithStatuses(DamageType.Critical);

				if (this.combatManager.RulesManager.SpecialRule == SpecialRule.CriticalMatch || this.combatManager.TestPercentage(criticalRand)) {
					criticalMultiplier = Definition.CriticalMultiplier;
					critical = true;
				}
			}

			float damageRangeRandom = GetDamageRangeRandom(attacker);

			if (qte != null) {
				// Each point of QTE accuracy adds a tenth of the roll: a roll of 20 with accuracy
				// 3 becomes 20 + 2 * 3 = 26.
				damageRangeRandom += damageRangeRandom / 10 * qte.Accuracy;
			}

			return ComputeAttackDamage(attacker, attackTarget, damageRangeRandom, criticalMultiplier);
		}

		/// <summary>
		/// The range is the definition's min and max plus the attacker's bonuses, or the
		/// definition's values alone when there is no attacker.
		/// </summary>
		int GetDamageRangeRandom(Unit attacker) {
			var minDamage = 0;
			var maxDamage = 0;

			if (attacker != null) {
				minDamage = attacker.GetMinDamageBonuses();
				maxDamage = attacker.GetMaxDamageBonuses();
			}

			minDamage += Definition.GetMinDamage();
			maxDamage += Definition.GetMaxDamage();

			return this.CombatRandom.Between(minDamage, maxDamage);
		}

		public int ComputeAttackDamage(Unit attacker, Unit attackTarget, float attackDamage, float criticalMultiplier) {
			var baseDamage = this.GetBaseDamage(attacker, attackTarget, attackDamage);
			return Attack.GetDamageWResistances(attackTarget, baseDamage, criticalMultiplier, Definition.DamageTypes);
		}

		/// <summary>
		/// Applies the critical multiplier, floors the result, then subtracts resistance, never
		/// going below 1. Base 10 at 1.5 gives 15, minus resistance 4 gives 11, while resistance 20
		/// gives 1.
		/// </summary>
		public static int GetDamageWResistances(Unit victim, float baseDamage, float criticalMultiplier, HashSet<DamageType> damageTypes) {
			return Mathf.Max(1, Mathf.FloorToInt(baseDamage * criticalMultiplier) - victim.GetDamageResistanceModWithStatuses(damageTypes));
		}

		/// <summary>
		/// Flat bonuses are summed onto the roll and percentage bonuses are summed onto a ratio of
		/// 1; attacker buffs and target weakness then multiply the result. A roll of 20 with +5
		/// flat, +20% and +30% gives 25 * 1.5 = 37.5, which rounds to 38 when both multipliers are
		/// 1.
		/// </summary>
		protected virtual int GetBaseDamage(Unit attacker, Unit attackTarget, float attackDamage) {
			float modifierBonusDamage = 0;
			float modifierBonusDamageRatio = 1;

			if (attacker != null) {
				if (attacker.CategoryMod != null) {
					var categoryMod = attacker.CategoryMod.GetModifier(attackTarget.CategoryMod);
					modifierBonusDamage += categoryMod.Damage;
					modifierBonusDamageRatio += categoryMod.DamageRatio / 100f;
				}

				if (attacker.ElementMod != null) {
					var elementMod = attacker.ElementMod.GetModifier(attackTarget.ElementMod);
					modifierBonusDamage += elementMod.Damage;
					modifierBonusDamageRatio += elementMod.DamageRatio / 100f;
				}

				if (this.Definition.DamageTypes != null && this.Definition.DamageTypes.Count > 0) {

					foreach (var damageType in this.Definition.DamageTypes) {
						// Equipment and every attacker status are counted once per damage type
						// other than None, so a status can add its bonus several times.
						if (damageType != DamageType.None) {
							var equipMod = attacker.GetEquipmentModifier(damageType);
							modifierBonusDamage += equipMod.Damage;
							modifierBonusDamageRatio += equipMod.DamageRatio / 100f;

							foreach (var status in attacker.Statuses) {
								var statusDamageModifier = status.GetModifier(damageType);
								modifierBonusDamage += statusDamageModifier.Damage;
								modifierBonusDamageRatio += statusDamageModifier.DamageRatio / 100f;
							}
						}
					}
				}
			}

			if (this.Definition.HasUnitModifiers && attackTarget.Definition.HasTags) {
				foreach (var modifier in Definition.UnitModifiers) {
					if (attackTarget.Definition.Tags.Contains(modifier.Opponent)) {
						modifierBonusDamage += modifier.Damage;
						modifierBonusDamageRatio += modifier.DamageRatio / 100f;
					}
				}
			}

			if (this.Definition.HasStatusModifiers && attackTarget.HasStatuses) {
				foreach (var modifier in Definition.StatusModifiers) {
					if (attackTarget.HasStatus(modifier.StatusType)) {
						modifierBonusDamage += modifier.Damage;
						modifierBonusDamageRatio += modifier.DamageRatio / 100f;
					}
				}
			}
			return Mathf.RoundToInt((attackDamage + modifierBonusDamage) * modifierBonusDamageRatio * this.GetDamageMultiplierBuffs(attacker) * attackTarget.GetDamageWeaknessMultiplierBuffs());
		}

		/// <summary>
		/// Product of the DamageMultiplier of every attacker status; 1 when there is no attacker or
		/// no status.
		/// </summary>
		float GetDamageMultiplierBuffs(Unit attacker) {
			float multiplier = 1;
			if (attacker != null) {
				foreach (Status status in attacker.Statuses) {
					multiplier *= status.DamageMultiplier;
				}
			}

			return multiplier; 
		}
	}
}
