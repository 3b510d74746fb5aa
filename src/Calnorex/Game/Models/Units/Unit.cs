/*
 * A combat unit that builds its stats from a definition at a fixed level plus a set of equipment,
 * and tracks hit points, lives, attacks, skills and timed statuses during a fight. The constructor
 * sets the definition, which loads the level stats, and then the equipment. Setting equipment
 * recomputes max HP, resistances, equipment bonuses, attacks, skills and empty status lists, and
 * then HP and lives are filled. The public squad and combatManager fields are not set here and
 * must be assigned before the round, resurrection, attack-selection and status-view methods run,
 * since those use them for rolls, player state and the squad view. Statuses flow through
 * AddStatus, ApplyNewStatusFX, ApplyStatuses and StartRound, which drop expired entries and
 * entries removed on death.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units.Skills;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units
{
	public class Unit
	{
		#region Private variables

		/// <summary>
		/// Backing field for Definition; assigning through the property also reloads
		/// LevelStatsDefinition for the current Level.
		/// </summary>
		private UnitDefinition definition;

		/// <summary>
		/// Active statuses; every status query and bonus sum in this class iterates this list.
		/// </summary>
		private List<Status> statuses;
		/// <summary>
		/// Statuses replaced by AddStatus; they stay out of the active list but are only Remove()d
		/// later in ApplyNewStatusFX.
		/// </summary>
		private List<Status> overwrittenStatuses;

		public CombatSquad squad;		
		public Unit[] TargetOpponents;
		public CombatManager combatManager;
		public bool AttackedThisRound;

		/// <summary>
		/// Kept so ResetEquipment can restore it; may be null, which SetEquipment turns into an
		/// empty list.
		/// </summary>
		private IEnumerable<Equipment> initialEquipments;
		/// <summary>
		/// First equipment of type Weapon, or null; when set it overrides category, element, attack
		/// type, hit sound and possibly the view relation.
		/// </summary>
		private Equipment weapon;			

		/// <summary>
		/// Level resistances plus every equipment's resistances, rebuilt on each SetEquipment;
		/// statuses are added only on demand in the resistance and immunity queries.
		/// </summary>
		private ResistancesDefinition levelResistances;
		/// <summary>
		/// Sums of the equipment stat bonuses, zeroed and recomputed by InitEquipmentsBonuses.
		/// </summary>
		private int equipmentsMinDamageBonus;
		private int equipmentsMaxDamageBonus;
		private int equipmentsCriticalChanceBonus;
		private float equipmentsEvasionChanceBonus;
		private float equipmentsXPRewardBonusFactor;

		public bool DeathRewardShown;
		public bool WaitingToGetHit;

		#endregion

		#region Constructor

		public Unit(UnitDefinition definition, int level, UnitTeam team, IEnumerable<Equipment> equipments, CustomizationInfo customization, int? id = null)
		{
			this.Id = id;
			// Level must be set before Definition, because the Definition setter reads Level to
			// pick the level stats, and both must precede SetInitialEquipment, which reads
			// LevelStatsDefinition.
			this.Level = level;
			this.Definition = definition;
			this.Team = team;
			Customization = customization;

			JustRevived = false;
			ResurrectedByGems = false;
			AttackedThisRound = false;
			DeathRewardShown = false;

			SetInitialEquipment(equipments);
		}

		#endregion

		#region Properties

		public int? Id
		{
			get;
			set;
		}

		public UnitDefinition Definition
		{
			get { return definition; }
			set
			{
				definition = value;
				// Only LevelStatsDefinition is refreshed here; MaxHp, attacks and resistances keep
				// old values until SetEquipment runs again.
				UpdateLevelStatsDefinition();
			}
		}

		public int Level
		{
			get;
			private set;
		}

		public UnitTeam Team
		{
			get;
			private set;
		}

		public UnitTeam OpponentTeam
		{
			// Any team other than Attacker yields Attacker.
			get { return Team == UnitTeam.Attacker ? UnitTeam.Defender : UnitTeam.Attacker; }
		}

		public IEnumerable<Equipment> Equipments
		{
			get;
			private set;
		}

		public bool HasEquipment
		{
			// SetEquipment replaces null with an empty list, so this is true after construction
			// even with no items.
			get { return Equipments != null; }
		}

		public CustomizationInfo Customization
		{
			get;
			private set;
		}

		public int Hp
		{
			get;
			private set;
		}

		public int Lives
		{
			get;
			set;
		}

		public float HpRatio
		{
			// InitMaxHP keeps MaxHp at least 1, so this never divides by zero; e.g. 30 of 120
			// gives 0.25.
			get { return (float)Hp / (float)MaxHp; }
		}

		public int MaxHp
		{
			get;
			private set;
		}

		public CombatStatsDefinition LevelStatsDefinition
		{
			get;
			private set;
		}

		public int Initiative
		{
			get;
			private set;
		}

		public List<Attack> Attacks
		{
			get;
			private set;
		}

		public List<Skill> Skills
		{
			get;
			private set;
		}

		public List<Status> Statuses
		{
			get { return statuses; }
		}

		public bool HasStatuses
		{
			get { return statuses != null && statuses.Count > 0; }
		}

		private SquadsManager squadsManager
		{
			get { return squad.SquadsManager; }
		}

		public bool HasTargetOpponents
		{
			get { return TargetOpponents != null && CombatUtils.AnyAlive(TargetOpponents); }
		}

		private Calnorex.Commons.Services.Randoms.RandomService CombatRandom
		{
			get { return combatManager.CombatRandomService; }
		}		

		public Models.Combat.CombatPlayer Player
		{
			get { return combatManager.GetPlayer(Team); }
		}

		public bool Dead
		{
			// A unit whose definition cannot be attacked is never dead, even at 0 Hp.
			get { return Hp == 0 && Definition.CanBeAttacked;}
		}

		public bool JustRevived
		{
			get;
			private set;
		}

		public bool CanReviveByLives
		{
			// Needs a remaining life and at least one living unit for the owning player.
			get{ return Lives > 0 && Player.GetLivingUnits(false).Count > 0; }
		}

		public bool ResurrectedByGems
		{
			get;
			private set;
		}

		public bool CanResurrectByGems
		{
			// Gems only apply when lives cannot revive the unit, and only once, since
			// ResurrectedByGems is set and no method here clears it.
			get{ return Dead
				&& squad.IsUserTeam 
				&& combatManager.ResurrectionsEnabled
				&& !ResurrectedByGems
				&& !CanReviveByLives; }
		}

		public bool CanResurrect
		{
			get { return CanReviveByLives || CanResurrectByGems; }
		}

		public bool CanAttack
		{
			// Also blocked by any status that forbids attacking, and by AttackedThisRound.
			get { return definition.CanAttack && !Dead && !AttackedThisRound && GetStatusCanAttack(); }
		}

		public bool CanUseSkills
		{
			get { return !Dead && GetStatusCanUseSkills(); }
		}

		public bool CanBeAttacked
		{
			get { return definition.CanBeAttacked && !Dead; }
		}

		public ModifierType CategoryMod
		{
			// The weapon takes precedence over the unit definition for these combat traits.
			get{ return weapon != null ? weapon.Definition.CategoryMod : Definition.CategoryMod; }
		}

		public ModifierType ElementMod
		{
			get{ return weapon != null ? weapon.Definition.ElementMod : Definition.ElementMod; }
		}

		public AttackType AttackType
		{
			get{ return weapon != null ? weapon.Definition.AttackType : Definition.AttackType; }
		}

		public string HitSoundId
		{
			get { return weapon != null ? weapon.Definition.ViewDefinition.HitSoundId : Definition.ViewDefinition.SoundsDefinition.HitSoundId; }
		}

		public Combat.Definitions.CombatViewRelationTypeDefinition ViewRelationType
		{
			get
			{
				// A weapon without its own relation type falls back to the unit's.
				if (weapon != null && weapon.Definition.ViewDefinition.RelationType != null)
				{
					return weapon.Definition.ViewDefinition.RelationType;
				}
				return Definition.ViewDefinition.RelationType;
			}
		}

		public Attack BaseAttack
		{
			get;
			private set;
		}

		public float GeneralPower
		{
			get;
			private set;
		}

		public Dictionary<DamageType, DamageModifier> EquipmentsDamageModifiers
		{
			get;
			private set;
		}

		public int TotalMinDamage
		{
			// Excludes statuses, unlike GetMinDamageBonuses; e.g. equipment 3 + base attack 10 +
			// level 2 gives 15. Reads BaseAttack, which InitAttacks sets only when the definition
			// can attack.
			get { return this.equipmentsMinDamageBonus + this.BaseAttack.Definition.GetMinDamage() + this.LevelStatsDefinition.MinDamageBonus; }
		}

		public int TotalMaxDamage
		{
			get { return this.equipmentsMaxDamageBonus + this.BaseAttack.Definition.GetMaxDamage() + this.LevelStatsDefinition.MaxDamageBonus; }
		}

		public int TotalDamageReduction
		{
			// Physical resistance from level and equipment only, with no status effects.
			get { return this.levelResistances.GetResistance( DamageType.Physical ).Value; }
		}

		public int TotalMagicResistance
		{
			get { return this.levelResistances.GetResistance( DamageType.Magic ).Value; }
		}

		public float TotalCriticalChance
		{
			get { return this.equipmentsCriticalChanceBonus + this.BaseAttack.Definition.CriticalChance + this.LevelStatsDefinition.CriticalBonus; }
		}

		public float TotalEvasionChance
		{
			get { return this.equipmentsEvasionChanceBonus + this.LevelStatsDefinition.Evasion; }
		}

		public float TotalAverageDamage
		{
			// Midpoint of the range; min 10 and max 15 gives 12.5.
			get { return TotalMinDamage + (TotalMaxDamage - TotalMinDamage) / 2.0f; }
		}

		public float TotalXPRewardBonusFactor
		{
			get { return equipmentsXPRewardBonusFactor + LevelStatsDefinition.RewardBonus.HeroXpFactor; }
		}

		#endregion

		#region Public

		private void UpdateLevelStatsDefinition()
		{
			LevelStatsDefinition = Definition.GetLevelStats(Level);
		}

		/// <summary>
		/// Full reset: equipment is applied first so MaxHp is recomputed before Hp is refilled to
		/// it, then lives are recounted.
		/// </summary>
		public void SetInitialEquipment(IEnumerable<Equipment> equipments)
		{
			initialEquipments = equipments;

			ResetEquipment();
			Hp = MaxHp;
			ResetLives();
		}

		/// <summary>
		/// Leaves current Hp and Lives unchanged.
		/// </summary>
		public void ResetEquipment()
		{
			SetEquipment(initialEquipments);
		}

		public void SetEquipment(IEnumerable<Equipment> equipments)
		{
			// Order matters: InitMaxHP and InitResistances must run before InitAttacks, which
			// reads MaxHp and levelResistances for GeneralPower. InitStatuses discards current and
			// overwritten statuses without calling Remove on them.
			Equipments = equipments != null ? equipments : new List<Equipment>();
			InitMaxHP();
			InitResistances();
			InitEquipmentsBonuses();
			InitAttacks();
			InitSkills();
			InitStatuses();
			// The first weapon in enumeration order wins if several are equipped.
			weapon = GetEquipment(EquipmentType.Weapon);
		}

		private void InitMaxHP()
		{
			int extraHP = 0;

			foreach (Equipment equipment in Equipments)
			{
				extraHP += equipment.LevelStatsDefinition.Hp;
			}

			// Floors at 1; level HP 20 with equipment totalling -30 gives 1.
			MaxHp = UnityEngine.Mathf.Max(1, this.LevelStatsDefinition.Hp + extraHP);
		}

		private void ResetLives()
		{
			int extraLives = 0;

			foreach (Equipment equipment in Equipments)
			{
				extraLives += equipment.LevelStatsDefinition.Lives;
			}

			// Level lives plus every equipment's lives; no floor is applied.
			Lives = this.LevelStatsDefinition.Lives + extraLives;
		}

		private void InitAttacks()
		{
			Attacks = new List<Attack>();

			foreach (AttackDefinition attackDefinition in LevelStatsDefinition.Attacks)
			{
				Attacks.Add(Attack.Create(attackDefinition));
			}

			foreach (Equipment equipment in Equipments)
			{
				foreach (AttackDefinition attackDefinition in equipment.LevelStatsDefinition.Attacks)
				{
					Attacks.Add(Attack.Create(attackDefinition));
				}
			}

			// Ascending by Priority, so lower values come first in GetRandomAttack's walk;
			// List.Sort is unstable, so equal priorities may change order.
			Attacks.Sort((Attack a1, Attack a2) => a1.Definition.Priority - a2.Definition.Priority);

			if (definition.CanAttack)
			{
				// First attack carrying the base attack name, from either the level or the
				// equipment.
				BaseAttack = GetAttack(AttackDefinition.BASE_ATTACK_NAME);
				if (BaseAttack == null)
				{
					throw new System.Exception("Unit " + Definition.ViewDefinition.Name + " (" + definition.Code + ") has no BaseAttack definied! It requires an attack (or equipment attack) with the 'base' attackName. Check combat-config.xml.");
				}

				// Worked example: MaxHp 100, average damage 20, physical 10, magic 8, critical 10
				// gives (100+20+10+4+1)/2 = 67.5, plus 2 when the base attack hits more than one
				// target.
				int extraPower = BaseAttack.Definition.TargetsCount <= 1 ? 0 : 2;
				GeneralPower = extraPower + (MaxHp + LevelStatsDefinition.GetAttackAverageDamage()
					+ levelResistances .Physical.Value
					+ levelResistances.Magic.Value / 2.0f
					+ LevelStatsDefinition.GetAttackCriticalChance() / 10.0f) / 2;
			}
			else
			{
				// Non-attackers rate on durability alone; MaxHp 100, physical 10, magic 8 gives
				// (100+10+4)/2 = 57.
				GeneralPower = (MaxHp + levelResistances.Physical.Value
					+ levelResistances.Magic.Value / 2.0f) / 2;
			}			
		}

		private void InitSkills()
		{
			Skills = new List<Skill>();

			foreach (SkillDefinition SkillDefinition in LevelStatsDefinition.Skills)
			{
				// Level skills carry the unit definition's code as their source; equipment skills
				// carry the equipment's code.
				Skills.Add(CreateSkill(SkillDefinition, Definition.Code));
			}

			foreach (Equipment equipment in Equipments)
			{
				foreach (SkillDefinition skillDefinition in equipment.LevelStatsDefinition.Skills)
				{
					Skills.Add(CreateSkill(skillDefinition, equipment.Definition.Code));
				}
			}
		}

		private void InitStatuses()
		{
			statuses = new List<Status>();
			overwrittenStatuses = new List<Status>();
		}

		private void InitResistances()
		{
			// Starts from a clone so adding equipment resistances does not build on the level
			// definition's own instance.
			levelResistances = this.LevelStatsDefinition.Resistances.Clone();

			foreach (Equipment equipment in Equipments)
			{
				levelResistances += equipment.LevelStatsDefinition.Resistances;
			}
		}

		private void InitEquipmentsBonuses()
		{
			equipmentsMinDamageBonus = 0;
			equipmentsMaxDamageBonus = 0;
			equipmentsCriticalChanceBonus = 0;
			equipmentsEvasionChanceBonus = 0;
			equipmentsXPRewardBonusFactor = 0;
			EquipmentsDamageModifiers = new Dictionary<DamageType, DamageModifier>();

			foreach (Equipment equipment in Equipments)
			{
				equipmentsMinDamageBonus += equipment.LevelStatsDefinition.MinDamageBonus;
				equipmentsMaxDamageBonus += equipment.LevelStatsDefinition.MaxDamageBonus;
				equipmentsCriticalChanceBonus += equipment.LevelStatsDefinition.CriticalBonus;
				equipmentsEvasionChanceBonus += equipment.LevelStatsDefinition.Evasion;
				equipmentsXPRewardBonusFactor += equipment.LevelStatsDefinition.RewardBonus.HeroXpFactor;

				// SumModifiers result is assigned back, accumulating per-type modifiers over all
				// equipment.
				EquipmentsDamageModifiers = DamageModifier.SumModifiers(EquipmentsDamageModifiers, equipment.LevelStatsDefinition.DamageModifiers);
			}
		}

		public DamageModifier GetEquipmentModifier(DamageType damageType)
		{
			if (EquipmentsDamageModifiers.ContainsKey(damageType))
			{
				return EquipmentsDamageModifiers[damageType];
			}

			// A type no equipment touches gets an empty modifier for that type instead of a
			// missing key.
			return DamageModifier.EmptyDamageTypeMod(damageType);
		}

		public int GetDamageResistanceModWithStatuses(DamageType damageType)
		{
			HashSet<DamageType> singleType = new HashSet<DamageType>();
			singleType.Add(damageType);

			return GetDamageResistanceModWithStatuses(singleType);
		}

		public int GetDamageResistanceModWithStatuses(HashSet<DamageType> damageTypes)
		{
			// The set must not be empty, as First() throws on an empty sequence. damageRes keeps a
			// running maximum of base resistance over the types seen so far, and statusRes keeps
			// the highest running base plus that type's status sum. E.g. Physical first with base
			// 5 and status +3 gives 8; then Magic with base 10 and status -4 makes the running
			// base 10 and keeps max(8, 6) = 8.
			int damageRes = levelResistances.GetResistance(damageTypes.First()).Value;
			int? statusRes = null;
			foreach (DamageType damageType in damageTypes)
			{
				int statusDamageRes = 0;
				foreach (Status status in statuses)
				{
					statusDamageRes += status.Resistances.GetResistance(damageType).Value;
				}

				damageRes = UnityEngine.Mathf.Max(damageRes, levelResistances.GetResistance(damageType).Value);
				if (statusRes.HasValue)
				{
					statusRes = UnityEngine.Mathf.Max(statusRes.Value, damageRes + statusDamageRes);
				}
				else
				{
					statusRes = damageRes + statusDamageRes;
				}
			}

			if (statusRes.HasValue == false)
			{
				return 0;
			}

			return statusRes.Value;
		}

		/// <summary>
		/// Product of all status multipliers; none gives 1.0, and 1.5 with 0.8 gives 1.2.
		/// </summary>
		public float GetDamageWeaknessMultiplierBuffs()
		{
			float mult = 1.0f;

			foreach (Status status in statuses)
			{
				mult *= status.DamageWeaknessMultiplier;
			}

			return mult;
		}

		/// <summary>
		/// Level, equipment and status bonuses, without the base attack's own damage.
		/// </summary>
		public int GetMinDamageBonuses()
		{
			int minDamageBonus = LevelStatsDefinition.MinDamageBonus + equipmentsMinDamageBonus;

			foreach (Status status in Statuses)
			{
				minDamageBonus += status.MinDamageBonus;
			}

			return minDamageBonus;
		}

		public int GetMaxDamageBonuses()
		{
			int maxDamageBonus = LevelStatsDefinition.MaxDamageBonus + equipmentsMaxDamageBonus;

			foreach (Status status in Statuses)
			{
				maxDamageBonus += status.MaxDamageBonus;
			}

			return maxDamageBonus;
		}

		public float GetCriticalBonuses()
		{
			float criticalBonus = LevelStatsDefinition.CriticalBonus + equipmentsCriticalChanceBonus;

			foreach (Status status in Statuses)
			{
				criticalBonus += status.CriticalBonus;
			}

			return criticalBonus;
		}

		/// <summary>
		/// Comes from statuses only; no level or equipment term.
		/// </summary>
		public float GetCriticalWeakness()
		{
			float criticalWeakness = 0.0f;

			foreach (Status status in Statuses)
			{
				criticalWeakness += status.CriticalWeakness;
			}

			return criticalWeakness;
		}

		public float GetPrecisionBonuses()
		{
			float precisionBonus = 0.0f;

			foreach (Status status in Statuses)
			{
				precisionBonus += status.PrecisionBonus;
			}

			return precisionBonus;
		}

		public float GetEvasionBonuses()
		{
			float evasionBonus = LevelStatsDefinition.Evasion + equipmentsEvasionChanceBonus;

			foreach (Status status in Statuses)
			{
				evasionBonus += status.EvasionBonus;
			}

			return evasionBonus;
		}

		/// <summary>
		/// Statuses are aged before attacks refresh. Only units that can attack clear the squad's
		/// attacked flag and update attack cooldowns.
		/// </summary>
		public void StartRound()
		{
			UpdateStatusesDuration();

			if (definition.CanAttack)
			{
				this.squad.SetSquadAttacked(false);

				foreach (Attack attack in Attacks)
				{
					attack.Update();
				}
			}
		}

		/// <summary>
		/// Returns null when the unit is alive or cannot revive by lives, so callers must handle
		/// null. A life is spent only after Resurrect succeeds.
		/// </summary>
		public TaskStatus ResurrectByLives()
		{
			if (Dead && CanReviveByLives)
			{
				Resurrect();

				Lives -= 1;
				JustRevived = true;

				return squad.UnitController.ResurrectByLives();
			}

			return null;
		}

		public void ResurrectByGems()
		{
			if (CanResurrectByGems)
			{
				Resurrect();

				// Lives are refilled from level and equipment as part of a gem resurrection.
				ResetLives();
				combatManager.HUDController.TurnsSequence.SquadResurrectedByGems(squad);
				combatManager.SoundManager.PlaySound("Revive");
				combatManager.Voiceover.UnitResurrected();

				ResurrectedByGems = true;

				squad.UnitController.ResurrectByGems();
			}
		}

		private void Resurrect()
		{
			// Refills HP and clears the dead view. Ready and interaction state is restored only
			// during the user's turn.
			Hp = MaxHp;

			squad.View.Dead = false;
			squad.View.ResurrectBalloonVisible(false);
			squad.View.HealthBalloon.Health = Hp;

			if (combatManager.IsUserTurn)
			{
				squad.View.Spot.ReadyVisible = squad.IsUserTeam;
				squad.View.InteractionEnabled = true;
				squad.View.HealthBalloonVisible(true);
				squad.UpdateReadyState();
			}				

			UnitViewRevived();
			// Statuses that survived death are told the view revived, then shown again in the
			// health balloon.
			UpdateStatusesView();
		}

		private void UnitViewRevived()
		{
			foreach (Status status in statuses)
			{
				status.TargetViewRevived();
			}
		}

		public void UpdateStatusesView()
		{
			squad.View.HealthBalloon.UpdateStatuses(this.Statuses);
		}

		public bool IsMutated
		{
			// A unit counts as mutated when its model code and view code differ.
			get { return definition.Code != definition.ViewDefinition.Code; }
		}

		public void Mutated()
		{
		}

		public Attack SelectedAttack
		{
			get;
			private set;
		}

		public bool SpecialAttackSelected
		{
			get{ return SelectedAttack != null && SelectedAttack.Definition.View.HasSpecial; }
		}

		public void SelectBaseAttack()
		{
			if (definition.CanAttack)
			{
				SelectAttack(BaseAttack);
			}
		}

		public void SelectRandomAttack()
		{
			if (definition.CanAttack)
			{
				SelectAttack(GetRandomAttack());
			}
		}

		public void SelectAttack(Attack attack)
		{
			if (definition.CanAttack)
			{
				// The target spots shown depend on the attack's target type, and only for the
				// user's team outside auto combat.
				SelectedAttack = attack;

				if (squad.IsUserTeam && !combatManager.AutoCombat)
				{
					switch(SelectedAttack.Definition.TargetType)
					{
					case TargetType.Self:
						squad.View.Spot.TargetVisible = true;
						break;
					case TargetType.Opponent:
						squadsManager.SetTeamTargetSpotsVisible(OpponentTeam, true);
						break;
					case TargetType.Ally:
						squadsManager.SetTeamTargetSpotsVisible(Team, true);
						break;
					case TargetType.Both:
						squadsManager.SetTeamTargetSpotsVisible(UnitTeam.Both, true);
						break;
					}
				}
			}
		}

		private Attack GetRandomAttack()
		{
			// A lone attack is returned without cooldown, SP or chance checks. The Powerless rule
			// forces the base attack. Otherwise the first attack in priority order that is off
			// cooldown, affordable and passes its percentage roll wins, and null comes back if
			// none does.
			if (Attacks.Count == 1)
			{
				return Attacks[0];
			}
			else if (Attacks.Count > 0)
			{
				if (combatManager.RulesManager.SpecialRule == Maps.Definitions.SpecialRule.Powerless)
				{
					return BaseAttack;
				}

				foreach (Attack attack in Attacks)
				{
					if (!attack.IsOnCooldown && Player.HasEnoughSPForAttack(attack) && combatManager.TestPercentage(attack.Definition.Chance))
					{
						return attack;
					}
				}
			}
			return null;
		}

		public void TrySelectCheatAttack()
		{
			bool sel = false;

			// Hotkeys Z, X and C pick attack index 0, 1 or 2, clamped to the last attack; with two
			// attacks, C picks index 1.
			if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Z))
			{
				SelectAttack(Attacks[0]);
				sel = true;
			}
			else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.X))
			{
				SelectAttack(Attacks[UnityEngine.Mathf.Min(1, Attacks.Count-1)]);
				sel = true;
			}
			else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.C))
			{
				SelectAttack(Attacks[UnityEngine.Mathf.Min(2, Attacks.Count-1)]);
				sel = true;
			}

			if (sel)
			{
				combatManager.HUDController.UpdateSquadSelected();
				squad.UpdateSpotState();
			}
		}

		public void ReceiveDamage(int damage)
		{
			// Clamped to 0..MaxHp: Hp 10 taking 15 gives 0, and negative damage heals but never
			// past MaxHp.
			Hp = UnityEngine.Mathf.Clamp(Hp - damage, 0, MaxHp);
			if (Dead)
			{
				// Dying clears the revival flag, so a later revive can set it again.
				JustRevived = false;
			}
		}

		public Attack GetAttack(string attackName)
		{
			foreach (Attack attack in Attacks)
			{
				if (attack.Definition.Name == attackName)
				{
					return attack;
				}
			}
			return null;
		}

		private Equipment GetEquipment(EquipmentType equipmentType)
		{
			foreach (Equipment equipment in Equipments)
			{
				if (equipment.Definition.EquipmentType == equipmentType)
				{
					return equipment;
				}
			}
			return null;
		}

		public void UnitModelDied()
		{
			foreach (Status status in statuses)
			{
				status.TargetModelDied();
			}
		}

		public void UnitViewDied()
		{
			// Reverse iteration lets entries be removed mid-loop without skipping. These removals
			// do not call status.Remove, unlike RemoveStatus.
			for (int i = statuses.Count-1; i >= 0; i--)
			{
				Status status = statuses[i];
				status.TargetViewDied();
				if (status.RemoveOnDeath)
				{
					statuses.Remove(status);
				}
			}
			squad.UpdateReadyState();
		}

		public List<StatusResult> ApplyStatuses()
		{
			List<StatusResult> returnStatuses = new List<StatusResult>();

			if (statuses.Count > 0)
			{
				// Removals are collected and done after the loop so the list is not changed while
				// it is enumerated.
				List<Status> invalidStatuses = new List<Status>();

				foreach (Status status in statuses)
				{
					// Dead is re-read for every status, so once the unit is dead each remaining
					// status is queued for removal rather than applied.
					if (Dead)
					{
						invalidStatuses.Add(status);
					}
					else if (status.IsActive)
					{
						StatusResult statusResult = status.Apply();
						if (statusResult != null)
						{
							returnStatuses.Add(statusResult);
						}
					}
					else
					{
						invalidStatuses.Add(status);
					}
				}

				foreach (Status status in invalidStatuses)
				{
					RemoveStatus(status);
				}
			}

			return returnStatuses;
		}

		public void RemoveStatus(Status status)
		{
			statuses.Remove(status);
			// Unlinks the status from the list first, then lets it end its own effects.
			status.Remove();
		}

		private void UpdateStatusesDuration()
		{
			if (statuses.Count > 0)
			{
				List<Status> invalidStatuses = new List<Status>();

				// While dead, counters are frozen and only statuses flagged RemoveOnDeath are
				// dropped; while alive, each counter ticks and inactive statuses are dropped.
				if (Dead)
				{
					foreach (Status status in statuses)
					{
						if (status.RemoveOnDeath)
						{
							invalidStatuses.Add(status);
						}
					}
				}
				else
				{
					foreach (Status status in statuses)
					{
						status.UpdateCounter();
						if (!status.IsActive)
						{
							invalidStatuses.Add(status);
						}
					}
				}

				foreach (Status status in invalidStatuses)
				{
					RemoveStatus(status);
				}
			}
		}

		public IEnumerable<Status> GetNewStatuses()
		{
			// Lazily filtered, so the result reflects the list at the time it is enumerated.
			return statuses.Where(s => { return !s.ShowingStatusFX; });
		}

		public void ApplyNewStatusFX()
		{
			// Replaced statuses end their effects here, just as the new statuses start their FX.
			foreach (Status status in overwrittenStatuses)
			{
				status.Remove();
			}

			overwrittenStatuses = new List<Status>();

			foreach (Status status in GetNewStatuses())
			{
				status.StartStatusFX();
			}

			squad.UpdateReadyState();
		}

		public void AddStatus(StatusDefinition newStatusDefinition)
		{
			// The status type is resolved by name inside the Statuses namespace and built with
			// Activator.CreateInstance, which needs a public parameterless constructor.
			string statusClass = "Calnorex.Game.Models.Units.Statuses." + newStatusDefinition.StatusClass;

			Status newStatus = (Status)System.Activator.CreateInstance(ReflectionHelper.GetCustomType(statusClass));
			newStatus.Init(newStatusDefinition, this);

			//Unactive olders
			for (int i = statuses.Count-1; i >= 0; i--)
			{
				Status status = statuses[i];
				// A new status replaces any of the same type or of a type listed in its Overrides;
				// replaced ones wait in overwrittenStatuses.
				if (status.Definition.Type == newStatusDefinition.Type
				    || newStatusDefinition.Overrides.Contains(status.Definition.Type))
				{
					statuses.Remove(status);
					overwrittenStatuses.Add(status);
				}
			}

			statuses.Add(newStatus);
		}

		public bool HasStatus(string statusType)
		{
			foreach (Status status in statuses)
			{
				// Case-insensitive comparison through ToLower on both sides.
				if (status.Definition.Type.ToLower() == statusType.ToLower()) {
					return true;
				}
			}

			return false;
		}

		public void ClearAllStatuses()
		{
			// Only active statuses are Remove()d; overwrittenStatuses is left as is.
			foreach (Status status in statuses)
			{
				status.Remove();
			}

			statuses.Clear();
			squad.UpdateReadyState();
		}

		public bool GetStatusCanAttack()
		{
			// Any single status can veto; with no statuses the answer is true. The other
			// GetStatusCan checks below follow the same rule.
			foreach (Status status in statuses)
			{
				if (!status.CanAttack)
				{
					return false;
				}
			}
			return true;
		}

		public bool GetStatusCanEvade()
		{
			foreach (Status status in statuses)
			{
				if (!status.CanEvade)
				{
					return false;
				}
			}
			return true;
		}

		public bool GetStatusCanUseSkills()
		{
			foreach (Status status in statuses)
			{
				if (!status.CanUseSkills)
				{
					return false;
				}
			}
			return true;
		}

		public bool GetStatusCanReceiveNewStatuses()
		{
			foreach (Status status in statuses)
			{
				if (!status.CanReceiveNewStatuses)
				{
					return false;
				}
			}
			return true;
		}

		public bool GetStatusCanAnimate()
		{
			foreach (Status status in statuses)
			{
				if (!status.CanAnimate)
				{
					return false;
				}
			}
			return true;
		}

		public bool GetStatusCanAnimateOnGetHit()
		{
			foreach (Status status in statuses)
			{
				if (!status.CanAnimateOnGetHit)
				{
					return false;
				}
			}
			return true;
		}

		private Skill CreateSkill(SkillDefinition skillDefinition, int sourceCode)
		{
			// Resolved by name inside the Skills namespace, like statuses, then bound to this unit
			// and its source code.
			string skillClass = "Calnorex.Game.Models.Units.Skills." + skillDefinition.SkillClass;

			Skill skill = (Skill)System.Activator.CreateInstance(ReflectionHelper.GetCustomType(skillClass));
			skill.Init(skillDefinition, this, sourceCode);

			return skill;
		}

		public void UpdateSkillsCooldown()
		{
			foreach (Skill skill in Skills)
			{
				skill.UpdateCooldown();
			}
		}

		public void ClearAllSkills()
		{
			foreach (Skill skill in Skills)
			{
				skill.Remove();
			}

			Skills.Clear();
		}

		public bool IsImmune(DamageType damageType)
		{
			HashSet<DamageType> singleType = new HashSet<DamageType>();
			singleType.Add(damageType);

			return IsImmune(singleType);
		}

		public bool IsImmune(HashSet<DamageType> damageTypes)
		{
			// A clone keeps status resistances out of the unit's stored resistances; immunity to
			// any one listed type is enough.
			ResistancesDefinition resistances = levelResistances.Clone();
			foreach (Status status in statuses)
			{
				resistances += status.Resistances;
			}

			foreach (DamageType damageType in damageTypes)
			{
				if (resistances.IsImmune(damageType))
				{
					return true;
				}
			}

			return false;
		}

		public bool IsStatusImmune(string statusType, bool includeStatuses)
		{
			// Copying the level immunities into a new set keeps UnionWith from modifying them.
			HashSet<string> immunities = new HashSet<string>(levelResistances.StatusImmunities);

			if (includeStatuses)
			{
				foreach (Status status in statuses)
				{
					immunities.UnionWith(status.Resistances.StatusImmunities);
				}
			}

			return immunities.Contains(statusType);
		}

		public Dictionary<string, object> GetLocalizationObj()
		{
			var obj = new Dictionary<string, object>();
			obj ["level"] = this.Level;
			obj ["minDamage"] = this.TotalMinDamage;
			obj ["maxDamage"] = this.TotalMaxDamage;
			obj ["health"] = this.MaxHp;
			obj ["physicalDefense"] = this.TotalDamageReduction;
			obj ["magicalDefense"] = this.TotalMagicResistance;
			// Critical and evasion are floored at 0 for display; the underlying totals may be
			// negative.
			obj ["critical"] = UnityEngine.Mathf.Max(0,this.TotalCriticalChance);
			obj ["evasion"] = UnityEngine.Mathf.Max(0,this.TotalEvasionChance);
			return obj;
		}
			
		public override string ToString()
		{
			return "Code:" + Definition.Code + ", Level:" + Level.ToString()+ ", Team:" + Team.ToString();
		}
		#endregion
	}
}
