/*
 * Builds and evaluates the win and lose conditions of a combat. CombatRulesManager.Init reads a
 * rules definition and the mission data. It creates each condition by reflection from a class
 * name, gives it its string parameters and calls Init, then collects the conditions into groups. A
 * group passes only when every condition in it passes, and a win or lose test passes as soon as
 * any one group passes. Conditions read live combat state through the CombatManager taken from the
 * Context. The manager also answers tag, squad-limit and weather queries from the mission's
 * constraint.
 */
using System.Collections.Generic;
using System;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Injection;

using Calnorex.Commons.Services.Switches;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;

using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Utils;
using Calnorex.Game.Combat.Rule;
using Calnorex.Game.Characters;

namespace Calnorex.Game.Combat.Rule
{
	/// <summary>
	/// Base for rules configured from string parameters; SetParameters must come before any Init
	/// override that reads them.
	/// </summary>
	public class CombatRule
	{
		private Dictionary<string,string> parameters;
		public CombatRule ()
		{
			this.Description = "NO DESC";
			this.DescReplaceObjs = new Dictionary<string, object>();
		}
		public string Description{ get; private set; }
		public Dictionary<string,object> DescReplaceObjs{ get; private set; }

		
		public virtual void Init()
		{
			
		}
		
		public void SetParameters(Dictionary<string,string> parameters)
		{
			this.parameters = parameters;
		}
		
		protected string GetParameter(string name)
		{
			// Throws KeyNotFoundException when the name is absent and fails if SetParameters was
			// never called, so every parameter an Init reads must be present in the definition.
			return parameters [name];
		}
	}
	
	public class CombatRuleCondition:CombatRule
	{
		protected CombatManager combatManager;
		/// <summary>
		/// Takes the CombatManager from the Context at construction, so the Context must already
		/// hold "combatManager" when any condition is created, including by reflection.
		/// </summary>
		public CombatRuleCondition()
		{	
			this.combatManager = this.combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
		}
		
		public virtual bool TestCondition()
		{
			// The base condition never passes, so a group holding a plain CombatRuleCondition can
			// never pass.
			return false;
		}
		
	}

    public class CombatRuleConditionKillTarget : CombatRuleCondition
    {
        public CombatRuleConditionKillTarget()
            : base()
        {

        }

        int targetId;

        public override void Init()
        {
            base.Init();
            this.targetId = Int32.Parse(this.GetParameter("targetId"));
        }

        public override bool TestCondition()
        {
            var unit = this.combatManager.GetUnitById(this.targetId);
            // Passes only once the unit exists and is dead; an id the manager cannot resolve keeps
            // the condition false rather than counting as a kill.
            return unit != null && unit.Dead;
        }
    }

    public class CombatRuleConditionRounds : CombatRuleCondition
    {
        /// <summary>
        /// Round starts at 0 here, but Init replaces it from the "round" parameter.
        /// </summary>
        public CombatRuleConditionRounds()
            : this(0)
        {
            
        }
        /// <summary>
        /// CombatRulesManager uses this directly for the mission's MaxRounds without calling Init,
        /// so the value passed here is the one kept.
        /// </summary>
        public CombatRuleConditionRounds(int round)
            : base()
        {
			this.Round = round;
        }

        public int Round{ get; private set; }

        public override void Init()
        {
            base.Init();
			this.Round = Int32.Parse(this.GetParameter("round"));
        }

        public override bool TestCondition()
        {
			var manager = Context.Instance.GetObject<CombatManager>("combatManager");
			// Strictly greater: with Round 10 the condition first passes when RoundsCounter
			// reaches 11. The manager is looked up again from the Context at each test.
			return manager.RoundsCounter > this.Round;
        }
    }

	public class CombatRuleConditionUnitsLeft:CombatRuleCondition
	{
		public CombatRuleConditionUnitsLeft()
			:base()
		{
			
		}
		
		UnitTeam team;
		int units;
		
		public override void Init()
		{
			base.Init();
			this.team = CombatUtils.GetTeam(this.GetParameter("team"), null);
			this.units = Int32.Parse(this.GetParameter("units"));
		}
		
		public override bool TestCondition()
		{
			// Passes at or below the limit: with units 0 it passes once the team has no living
			// unit, and with units 2 once two or fewer remain.
			return CombatUtils.GetLivingUnits(this.team, false).Count <= this.units;
		}
	}
	
	public class CombatRuleConditionWavesLeft:CombatRuleCondition
	{
		public CombatRuleConditionWavesLeft()
			:base()
		{
			
		}
		
		UnitTeam team;
		int waves;
		
		public override void Init()
		{
			base.Init();
			this.team = CombatUtils.GetTeam(this.GetParameter("team"), null);
			this.waves = Int32.Parse(this.GetParameter("waves"));
		}
		
		public override bool TestCondition()
		{
            int wavesLeft =  this.combatManager.GetWavesLeft(this.team);
			// Passes at or below the limit, so with waves 0 it passes only when GetWavesLeft
			// reports none remaining for the team.
			return wavesLeft <= this.waves;
		}
	}
	
	/// <summary>
	/// Joins its conditions with AND; the list is held by reference as given.
	/// </summary>
	public class CombatRuleConditionGroup:CombatRule
	{
		List<CombatRuleCondition> conditions;

		public CombatRuleConditionGroup(List<CombatRuleCondition> conditions)
		{
			this.conditions = conditions;
		}

		public bool TestConditions()
		{
			foreach(CombatRuleCondition condition in this.conditions)
			{
				if(!condition.TestCondition())
					return false;
			}
			
			// An empty list also reaches here, so a group with no conditions passes at once.
			return true;
		}
		
		public T GetRule<T>() where T:CombatRuleCondition
		{
			foreach(CombatRuleCondition condition in this.conditions)
			{
				// The is test also matches subclasses of T, and the first match in list order
				// wins; null is returned when none matches.
				if(condition is T)
					return (T)condition;
			}
			return null;
		}
	}
	
	
	/// <summary>
	/// Owns the win and lose groups of one combat. Init must run before HasRule, HasWeather,
	/// GetWeather or the tag checks, since the constraint and ForbidenTags stay null until then.
	/// </summary>
	public class CombatRulesManager
	{

        public int MaxSquads;

		public HashSet<string> ForbidenTags{ get; private set; }

        CombatConstraint constraint;
        public CombatConstraint Constraint { get { return this.constraint; } }
        public SpecialRule SpecialRule { get {return this.constraint.SpecialRule; } }

        public int WavesCount { get { return Constraint.WavesCount; } }
        public bool HasRule 
        { 
            get 
            {
                // A special rule, more than one wave or any forbidden tag each count as a rule.
                return SpecialRule != SpecialRule.None 
                    || WavesCount > 1 
                    || ForbidenTags.Count > 0; 
            } 
        }

        /// <summary>
        /// Weather is reported only when no rule applies, so a mission with both a rule and weather
        /// gives false here while GetWeather still returns the weather.
        /// </summary>
        public bool HasWeather { get { return !HasRule && constraint.Weather.HasValue; } }
        
        List<CombatRuleConditionGroup> winConditions;
        List<CombatRuleConditionGroup> loseConditions;
		public CombatRulesManager ()
		{
            this.winConditions = new List<CombatRuleConditionGroup>();
            this.loseConditions = new List<CombatRuleConditionGroup>();
            this.constraint = null;
		}
		
		public void Init(Models.Units.Definitions.CombatRulesDefinition definition, MissionData missionData, int wavesCount)
		{
            this.constraint = missionData.CombatRules;
            // Writes the wave count onto the mission's own constraint object, so WavesCount and
            // HasRule read this value afterwards.
            this.constraint.WavesCount = wavesCount;
            // Copied as given; only tags added later through AddForbiddenTag are lowercased.
            this.ForbidenTags = new HashSet<string>(definition.ForbidenTags);
			this.MaxSquads = definition.MaxSquads;
			
			foreach(var conditionGroupDef in definition.WinConditionDefs)
			{
				List<CombatRuleCondition> conditions = new List<CombatRuleCondition>();

				foreach(var conditionDef in conditionGroupDef.Conditions)
				{
					conditions.Add(this.CreateRuleCondition(conditionDef));
				}

				this.AddWinRule(new CombatRuleConditionGroup(conditions));
			}

            foreach (var conditionGroupDef in definition.LoseConditionDefs)
            {
                List<CombatRuleCondition> conditions = new List<CombatRuleCondition>();

                foreach (var conditionDef in conditionGroupDef.Conditions)
                {
                    conditions.Add(this.CreateRuleCondition(conditionDef));
                }

                this.AddLoseRule(new CombatRuleConditionGroup(conditions));
            }

            // A mission slot limit overrides the definition's MaxSquads.
            if(this.constraint.MaxSlots != null)
            	this.MaxSquads = this.constraint.MaxSlots.Value;

            if (this.constraint.MaxRounds != null)
            {
                var conditions = new List<CombatRuleCondition>();
                // MaxRounds becomes its own lose group, so going past it loses whatever the other
                // lose groups say.
                conditions.Add(new CombatRuleConditionRounds(this.constraint.MaxRounds.Value));
                this.AddLoseRule(new CombatRuleConditionGroup(conditions));
            }

            this.AddForbiddenTag(this.constraint.ForbiddenTags);

            Calnorex.Game.Models.Armies.EnemyArmy armyToBeat = missionData.OpponentArmy;

            if (armyToBeat != null)
            {
                var conditions = new List<CombatRuleCondition>();

                // Every MissionTarget unit goes into one group, so the win needs all of them dead.
                foreach (var unit in armyToBeat.Units)
                {
                    if (unit.MissionTarget)
                    {
                        var rule = new CombatRuleConditionKillTarget();
                        rule.SetParameters(new Dictionary<string, string>
                            {
                                {"targetId", unit.Id.ToString()}
                            });
                        rule.Init();
                        conditions.Add(rule);
                    }
                }

                // Skipped when empty, because an empty group would pass at once and win the combat
                // immediately.
                if (conditions.Count > 0)
                    this.AddWinRule(new CombatRuleConditionGroup(conditions));
            }
        }
		
		public CombatWeather GetWeather()
		{
			if(this.constraint.Weather != null)
                return new CombatWeather(this.constraint.Weather.Value);

            return null;
		}
		
		private void AddWinRule(CombatRuleConditionGroup rule)
		{
			this.winConditions.Add(rule);
		}
		
		private void AddLoseRule(CombatRuleConditionGroup rule)
		{
			this.loseConditions.Add(rule);
		}
		
		private CombatRuleCondition CreateRuleCondition(Models.Units.Definitions.CombatRuleConditionDefinition conditionDef)
		{
			// conditionDef.Class is a bare class name in this namespace, for example
			// "CombatRuleConditionRounds".
			string combatRuleClass = "Calnorex.Game.Combat.Rule."+conditionDef.Class;
            var combatRuleType = ReflectionHelper.GetCustomType(combatRuleClass);

            // Needs a public parameterless constructor, and a type that is not a
            // CombatRuleCondition fails the cast. Parameters are set before Init because each Init
            // override reads them.
            CombatRuleCondition conditionRule = (CombatRuleCondition)Activator.CreateInstance(combatRuleType);
            conditionRule.SetParameters(conditionDef.Parameters);
            conditionRule.Init();
			return conditionRule;
		}
		
		private void AddForbiddenTag(HashSet<string> newTags)
		{
            foreach (var tag in newTags)
            {
                this.ForbidenTags.Add(tag.ToLower());
            }
		}

        public bool TagAllowed(string tag)
		{
			// Lowercases the queried tag before lookup, so a stored entry matches only when it is
			// itself lowercase.
			return !this.ForbidenTags.Contains(tag.ToLower());
		}
		
		public bool TagsAllowed(HashSet<string> tags)
		{
			// An empty set is allowed; the first forbidden tag returns false.
			foreach(var tag in tags)
			{
				if(!this.TagAllowed(tag))
					return false;
			}
			return true;
		}

        /// <summary>
        /// Read from the switch service on every access, so the switch can change between tests.
        /// </summary>
        public static bool IgnoreBattle { get { return Context.Instance.GetObject<SwitchService>("switchService").IsEnabled("combat.ignoreBattle"); } }

        public bool TestWinConditions()
        {
            // With the switch on, the win test passes at once; the lose test ignores the switch.
            if (IgnoreBattle) return true;
            return this.TestConditions(this.winConditions);
        }

        public bool TestLoseConditions()
        {
            return this.TestConditions(this.loseConditions);
        }

        public bool TestConditions(List<CombatRuleConditionGroup> conditionGroups)
		{
            // OR across groups: the first passing group ends the search.
            foreach(var conditionGroup in conditionGroups)
            {
                if (conditionGroup.TestConditions())
                    return true;
            }

			return false;
		}

        public T GetConditionRule<T>() where T : CombatRuleCondition
        {
            // Lose groups are searched first, so a type found in both comes from a lose group, for
            // example the Rounds condition added for MaxRounds.
            T conditionRule = this.GetLoseConditionRule<T>();

            if (conditionRule == null)
                conditionRule = this.GetWinConditionRule<T>();

            return conditionRule;
        }

		public T GetWinConditionRule<T>() where T:CombatRuleCondition
		{
			return this.GetConditionRule<T>(winConditions);
		}
		
		public T GetLoseConditionRule<T>() where T:CombatRuleCondition
		{
			return this.GetConditionRule<T>(loseConditions);
		}
		
		private T GetConditionRule<T>(List<CombatRuleConditionGroup> conditionGroups) where T:CombatRuleCondition
		{
			T rule = null;
			
			foreach(var conditionGroup in conditionGroups)
			{
				rule = conditionGroup.GetRule<T>();
				
				if(rule != null)
					return rule;
			}
			
			// Reached only when no group matched, so this is null.
			return rule;
		}
		
	}
}
