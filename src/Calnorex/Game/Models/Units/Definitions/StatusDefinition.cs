/*
 * Describes a status effect: its class and type, which other statuses it overrides, the damage
 * types it concerns, chance and duration, removal on death, bounds on applied values, string
 * parameters, and view and buff data. The task-name properties read straight through to the view
 * definition, so a status built without one cannot supply them.
 */
using System.Collections.Generic;
using System.Linq;

using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Definitions;


namespace Calnorex.Game.Models.Units.Definitions
{
    public class StatusDefinition
    {
        public string Name { get; private set; }
        public string StatusClass { get; private set; }
        public string Type { get; private set; }
        public HashSet<string> Overrides { get; private set; }
        public HashSet<DamageType> DamageTypes { get; private set; }
        public int Chance { get; private set; }
        public int? Duration { get; private set; }
        public bool RemoveOnDeath{ get; private set; }
        public int? MinApplyValue { get; private set; }
        public int? MaxApplyValue { get; private set; }
        public Dictionary<string, string> Parameters { get; private set; }        
        public StatusViewDefinition ViewDefinition { get; private set; }
        public BuffDefinition BuffDefinition { get; private set; }

        /// <summary>
        /// False for a null or empty set and for a set whose only member is DamageType.None. A set
        /// holding None together with other types counts as having damage types.
        /// </summary>
        public bool HasDamageTypes
        {
            get { return DamageTypes != null && DamageTypes.Count > 0 && !(DamageTypes.Count == 1 && DamageTypes.First() == DamageType.None); }
        }

        /// <summary>
        /// StartTask, ApplyTask and EndTask each read from ViewDefinition and throw when it is
        /// null.
        /// </summary>
        public string StartTask
        {
            get { return ViewDefinition.StartTask; }
        }

        public string ApplyTask
        {
            get { return ViewDefinition.ApplyTask; }
        }

        public string EndTask
        {
            get { return ViewDefinition.EndTask; }
        }

        public StatusDefinition(string name,
                                string statusClass,
                                string type,
                                HashSet<string> overrides, 
                                HashSet<DamageType> damageTypes,
                                int chance,
                                int? duration,
                                bool removeOnDeath,
                                int? minApplyValue,
                                int? maxApplyValue,
                                Dictionary<string, string> parameters,
                                StatusViewDefinition viewDefinition,
                                BuffDefinition buffDefinition)
        {
            Name = name;
            StatusClass = statusClass;
            Type = type;
            Overrides = overrides;
            DamageTypes = damageTypes;
            Chance = chance;
            Duration = duration;
            RemoveOnDeath = removeOnDeath;
            MinApplyValue = minApplyValue;
            MaxApplyValue = maxApplyValue;
            Parameters = parameters;
            ViewDefinition = viewDefinition;
            BuffDefinition = buffDefinition;
        }

        public bool HasParameter(string paramName)
        {
            return Parameters.ContainsKey(paramName);
        }

        public string GetParameter(string paramName)
        {
            string paramValue = null;

            // A miss leaves paramValue null, the same result as a parameter stored as null;
            // HasParameter tells the two apart.
            Parameters.TryGetValue(paramName, out paramValue);

            return paramValue;
        }
    }
}
