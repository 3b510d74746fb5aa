/*
 * The base skill. It holds a definition, an optional owning unit, prioritised attacks, a cooldown
 * countdown and a use counter. Init must run first: it builds the attacks, sets the counters and
 * then calls OnInit. Callers check CanTrigger, then call Apply, which spends a use, restarts the
 * cooldown, may show the skill UI and delegates the real effect to OnApply. UpdateCooldown counts
 * the cooldown down and is paused while the owning unit is dead.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Models.Units.Skills
{
    public class Skill
    {
        /// <summary>
        /// Code passed to the view settings to fetch the name shown in the skill UI.
        /// </summary>
        protected int sourceCode;

        List<Attack> attacks;
        /// <summary>
        /// Cooldown steps remaining. The skill is on cooldown while this is above zero.
        /// </summary>
        int cooldownCountdown;
        /// <summary>
        /// Starts at -1 when Uses is null. HasUses ignores the counter in that case.
        /// </summary>
        int usesCounter;

        public Skill()
        {
        }

        protected CombatManager CombatManager
        {
            get
            {
                // Resolved from the context on every access, not cached.
                return Context.Instance.GetObjectOrDefault<CombatManager>("combatManager");
            }
        }

        RandomService CombatRandom
        {
            get
            {
                return CombatManager.CombatRandomService;
            }
        }

        public SkillDefinition Definition { get; private set; }

        public Unit Unit { get; private set; }

        public Attack MainAttack { get; private set; }

        protected bool IsOnCooldown
        {
            get
            {
                return cooldownCountdown > 0;
            }
        }

        protected bool HasUses
        {
            get
            {
                // A null Uses means unlimited. Otherwise uses remain while the counter is above
                // zero.
                return Definition.Uses == null || usesCounter > 0;
            }
        }

        public virtual bool CanTrigger(Unit triggerer, AttackResult result)
        {
            var unitTypeOk = true;
            // The triggererTeam check applies only when there is a triggerer and the parameter is
            // present. A null triggerer passes.
            if (triggerer != null)
            {
                unitTypeOk = true;
                if (Definition.HasParameter("triggererTeam")) 
                {
                    unitTypeOk = triggerer.Team == CombatUtils.GetTeam(Definition.GetParameter("triggererTeam"), Unit);
                }
            }

            return !IsOnCooldown && HasUses && unitTypeOk;
        }

        public AttackResult SkillAttackResult { get; protected set; }

        public void Init(SkillDefinition definition, int sourceCode)
        {
            Init(definition, null, sourceCode);
        }

        public void Init(SkillDefinition definition, Unit unit, int sourceCode)
        {
            Definition = definition;
            Unit = unit;
            this.sourceCode = sourceCode;

            // Attacks are built before the counters and before OnInit, so subclass initialisation
            // can rely on them.
            InitAttacks();

            cooldownCountdown = Definition.InitialCooldown;
            usesCounter = Definition.Uses == null ? -1 : (int)definition.Uses;

            OnInit();
        }

        private void InitAttacks ()
        {
            attacks = new List<Attack>();
            foreach(var attackDefinition in Definition.Attacks)
            {
                attacks.Add(Attack.Create(attackDefinition));
            }

            if (attacks.Count > 0)
            {                
                // Sorted by ascending Priority, so the lowest value becomes MainAttack. With no
                // attacks, MainAttack is not assigned.
                attacks.Sort((a1, a2) => a1.Definition.Priority - a2.Definition.Priority);
                MainAttack = attacks[0];
            }
        }

        /// <summary>
        /// Use this skill
        /// </summary>
        public TaskStatus Apply(SkillTriggerData triggerData)
        {
            // Clamped at zero. For example, Uses = 2 goes 2, 1, 0, after which HasUses is false.
            // An unlimited counter drops from -1 to 0 harmlessly.
            usesCounter = Mathf.Max(0, usesCounter - 1);

            // The cooldown starts before OnApply, even if OnApply then does nothing.
            StartCooldown();

            if (Unit != null && Definition.View != null && Definition.View.HasSpecial)
            {
                // Reads Unit.squad and the view settings, so it runs only for skills owned by a
                // unit whose definition has a special view.
                var viewDefinition = Unit.combatManager.ViewSettings.GetViewDefinition(sourceCode);
                Unit.squad.ShowSkillUI(viewDefinition.Name, Definition.View.Special);
            }
            return OnApply(triggerData);
        }

        /// <summary>
        /// Starts the cooldown
        /// </summary>
        protected void StartCooldown()
        {
            cooldownCountdown = Definition.Cooldown;
        }

        /// <summary>
        /// Updates the Cooldown
        /// </summary>
        public void UpdateCooldown()
        {
            // Skills without a unit always tick. A dead owner freezes the countdown.
            if (Unit == null || !Unit.Dead) 
            {
                cooldownCountdown = Mathf.Max(0, cooldownCountdown - 1);
            }
        }

        /// <summary>
        /// Selects a attack randomly
        /// </summary>
        /// <returns>The selected attack</returns>
        protected Attack SelectAttack()
        {
            // A single attack is returned without checking its cooldown or chance.
            if (attacks.Count == 1)
            {
                return attacks[0];
            }
            if (attacks.Count > 0)
            {
                // Walks attacks in priority order and returns the first one that is off cooldown
                // and passes an independent chance roll. If none passes, it returns null.
                foreach (var attack in attacks)
                {
                    if (!attack.IsOnCooldown && CombatManager.TestPercentage(attack.Definition.Chance))
                    {
                    
                        return attack;
                    }
                }

            }
            return null;
        }

        protected virtual void OnInit()
        {
        }

        protected virtual TaskStatus OnApply(SkillTriggerData triggerData)
        {
            return null;
        }

        /// <summary>
        /// Has no effect.
        /// </summary>
        public void Remove()
        {
        }
    }
}
