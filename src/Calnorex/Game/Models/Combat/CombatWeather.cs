/*
 * Represents the weather of a combat. It loads the WeatherDefinition for a code from UnitSettings
 * and instantiates one Skill per skill definition, each initialised with the weather's code as its
 * source. Callers can then ask whether any skill can fire for a trigger, and advance all skill
 * cooldowns together.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Units.Skills;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Injection;
using UnityEngine;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Models.Combat
{
    public class CombatWeather
    {
        private UnitSettings unitSettings;

        public CombatWeather(int weatherCode)
        {
            unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

            Definition = unitSettings.GetWeatherDefinition(weatherCode);

            InitSkills();
        }

        public WeatherDefinition Definition { get; private set; }
        public List<Skill> Skills { get; private set; }

        private void InitSkills()
        {
            Skills = new List<Skill>();

            foreach (SkillDefinition definition in Definition.Skills)
            {
                Skills.Add(CreateSkill(definition, Definition.Code));
            }
        }

        private Skill CreateSkill(SkillDefinition skillDefinition, int sourceCode)
        {
            // SkillClass names a class inside the Calnorex.Game.Models.Units.Skills namespace; it
            // must resolve to a Skill subtype with a parameterless constructor, or creation or the
            // cast fails.
            string classpath = "Calnorex.Game.Models.Units.Skills." + skillDefinition.SkillClass;

            Skill skill = (Skill)Activator.CreateInstance(ReflectionHelper.GetCustomType(classpath));

            skill.Init(skillDefinition, sourceCode);

            return skill;
        }

        public bool CanTrigger(SkillTrigger trigger)
        {
            foreach (Skill skill in Skills)
            {
                // Weather skills have no acting unit or target, so CanTrigger is asked with null
                // for both; the first match ends the search.
                if (skill.Definition.Trigger == trigger && skill.CanTrigger(null, null))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Copies the units so the caller's collection is not altered. It then yields one frame at
        /// a time, checking only the first remaining unit and dropping it once it is alive and its
        /// squad has stopped animating.
        /// </summary>
        private IEnumerator WaitForUnitsToStopAnimating(IEnumerable<Unit> units)
        {
            List<Unit> unitsAnimating = new List<Unit>(units);
            while (unitsAnimating.Count > 0)
            {
                if (!unitsAnimating[0].Dead && !unitsAnimating[0].squad.Animating())
                {
                    unitsAnimating.RemoveAt(0);
                }

                yield return null;
            }
        }

        public void UpdateSkillsCooldown()
        {
            foreach (Skill skill in Skills)
            {
                skill.UpdateCooldown();
            }
        }

        public void Remove()
        {

        }

    }
}
