/*
 * Holds the limits of one combat (optional round and slot caps, forbidden tags, optional weather
 * and a special rule) and reduces them to a single rule id string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;

namespace Calnorex.Game.Models.Maps.Definitions
{
    
    public class CombatConstraint
    {
        /// <summary>
        /// A settable field outside the constructors that defaults to one wave; GetRuleId reads it.
        /// </summary>
        public int WavesCount = 1;

        public CombatConstraint() : this(null, null, new HashSet<string>(), null, SpecialRule.None) {
            
        }

        public CombatConstraint(int? maxRounds, int? maxSlots, HashSet<string> forbiddenTags, int? weather, SpecialRule specialRule)
        {
	        this.MaxRounds = maxRounds;
	        this.MaxSlots = maxSlots;
	        this.ForbiddenTags = forbiddenTags;
	        this.Weather = weather;
	        this.SpecialRule = specialRule;
        }

        public int? MaxRounds { get; private set; }
        public int? MaxSlots { get; private set; }
        public HashSet<string> ForbiddenTags { get; private set; }
        public int? Weather { get; private set; }
        public SpecialRule SpecialRule { get; private set; }

        public String GetRuleId()
        {
	        // Checks run in priority order: any special rule wins, then more than one wave, then a
	        // forbidden "dragon" tag, then weather, and otherwise "Free". With WavesCount 3 and a
	        // weather set, the result is "Waves".
	        if (this.SpecialRule != SpecialRule.None)
		        return this.SpecialRule.ToString();
	        else if (this.WavesCount > 1)
		        return "Waves";
	        else if (this.ForbiddenTags.Contains("dragon"))
		        return "NoDragons";
	        else if (this.Weather != null)
		        return SettingsModel.Instance.GetSettings<ViewSettings>().GetViewDefinition(this.Weather.Value).Name;
	        else
		        return "Free";
        }
    }
}
