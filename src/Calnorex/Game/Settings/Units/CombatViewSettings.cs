/*
 * Holds the combat view data and answers lookups on it. The constructor indexes unit, spell,
 * equipment and weather views by their integer codes, and indexes statuses by both Name and
 * StatusClass. Status types and the animations definition are kept as given. Code lookups throw
 * for unknown codes, while status lookups fall back to Empty placeholders.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Settings.Units
{
    public class CombatViewSettings : ISettings
    {
        public CombatAnimationsDefinition AnimationsDefinition { get; private set; }
        public float DefaultDistance { get; private set; }
        /// <summary>
        /// Looked up with lowercased names, so only lowercase keys can match.
        /// </summary>
        private Dictionary<string, StatusTypeViewDefinition> statusTypes;
        private Dictionary<string, StatusViewDefinition> statusesByName;
        private Dictionary<string, StatusViewDefinition> statusesByClass;

        /// <summary>
        /// Each code map keeps the last definition seen for a code, so duplicates in the input
        /// lists replace earlier ones without error.
        /// </summary>
        private SortedDictionary<int, UnitViewDefinition> unitViewDefinitions = new SortedDictionary<int, UnitViewDefinition>();
        private SortedDictionary<int, SpellViewDefinition> spellViewDefinitions = new SortedDictionary<int, SpellViewDefinition>();
        private SortedDictionary<int, EquipmentViewDefinition> equipmentViewDefinitions = new SortedDictionary<int, EquipmentViewDefinition>();
        private SortedDictionary<int, WeatherViewDefinition> weatherViewDefinitions = new SortedDictionary<int, WeatherViewDefinition>();

        public CombatViewSettings(
            float defaultDistance, 
            List<UnitViewDefinition> unitViewDefinitions, 
            List<SpellViewDefinition> spellViewDefinitions,
            List<EquipmentViewDefinition> equipmentViewDefinitions,
            List<WeatherViewDefinition> weatherViewDefinitions,
            Dictionary<string, StatusTypeViewDefinition> statusTypes, 
            List<StatusViewDefinition> statuses, 
            CombatAnimationsDefinition animationsDefinition)
        {
            this.DefaultDistance = defaultDistance;

            foreach (UnitViewDefinition d in unitViewDefinitions)
            {
                this.unitViewDefinitions[d.Code] = d;
            }

            foreach (SpellViewDefinition d in spellViewDefinitions)
            {
                this.spellViewDefinitions[d.Code] = d;
            }

            foreach (EquipmentViewDefinition d in equipmentViewDefinitions)
            {
                this.equipmentViewDefinitions[d.Code] = d;
            }

            foreach (WeatherViewDefinition d in weatherViewDefinitions)
            {
                this.weatherViewDefinitions[d.Code] = d;
            }

            // Names and classes are stored as given, but GetStatusView lowercases its query, so
            // only entries stored in lowercase can be matched. A status with an empty Name or
            // StatusClass is left out of that index.
            statusesByName = new Dictionary<string, StatusViewDefinition>();
            statusesByClass = new Dictionary<string, StatusViewDefinition>();
            foreach (StatusViewDefinition statusViewDefinition in statuses)
            {
                if(!string.IsNullOrEmpty(statusViewDefinition.Name))
                    statusesByName[statusViewDefinition.Name] = statusViewDefinition;
                if(!string.IsNullOrEmpty(statusViewDefinition.StatusClass))
                    statusesByClass[statusViewDefinition.StatusClass] = statusViewDefinition;
            }
            // Kept by reference, not copied.
            this.statusTypes = statusTypes;
            this.AnimationsDefinition = animationsDefinition;
        }

        public UnitViewDefinition GetUnitViewDefinition(int unitCode)
        {
            UnitViewDefinition value = null;

            if (unitViewDefinitions.TryGetValue(unitCode, out value))
            {
                return value;
            }

            // Throws with the code in the message rather than returning null, so callers need no
            // null check but must ask only for codes that were loaded.
            throw new Exception("No unit view for code " + unitCode);
        }

        public SpellViewDefinition GetSpellViewDefinition(int spellCode)
        {
            SpellViewDefinition value = null;

            if (spellViewDefinitions.TryGetValue(spellCode, out value))
            {
                return value;
            }

            throw new Exception("No spell view for code " + spellCode);
        }

        public EquipmentViewDefinition GetEquipmentViewDefinition(int equipmentCode)
        {
            EquipmentViewDefinition value = null;

            if (equipmentViewDefinitions.TryGetValue(equipmentCode, out value))
            {
                return value;
            }

            throw new Exception("No equipment view for code " + equipmentCode);
        }

        public WeatherViewDefinition GetWeatherViewDefinition(int weatherCode)
        {
            WeatherViewDefinition value = null;

            if (weatherViewDefinitions.TryGetValue(weatherCode, out value))
            {
                return value;
            }

            throw new Exception("No weather view for code " + weatherCode);
        }

        public StatusTypeViewDefinition GetStatusType(DamageType type)
        {
            // The enum member's name is lowercased by the string overload before the lookup.
            return GetStatusType(type.ToString());
        }

        public StatusTypeViewDefinition GetStatusType(string type)
        {
            // A null or empty type returns Empty. Otherwise the dictionary indexer is used, so a
            // type name missing from statusTypes throws KeyNotFoundException, and a key mapped to
            // null falls back to Empty.
            StatusTypeViewDefinition value = !string.IsNullOrEmpty(type) ? statusTypes[type.ToLower()] : null;
            if(value == null)
                value = StatusTypeViewDefinition.Empty();

            return value;
        }

        public StatusViewDefinition GetStatusView(string name, string statusClass)
        {        
            // Starts from a placeholder built from the requested name and class. A name match
            // replaces it, then a class match replaces that, so the class entry wins when both
            // match: if the name hits A and the class hits B, B is returned.
            StatusViewDefinition value = StatusViewDefinition.GetEmpty(name, statusClass);
            if(!string.IsNullOrEmpty(name) && statusesByName.ContainsKey(name.ToLower()))
                value = statusesByName[name.ToLower()];
            if(!string.IsNullOrEmpty(statusClass) && statusesByClass.ContainsKey(statusClass.ToLower()))
                value = statusesByClass[statusClass.ToLower()];
            return value;
        }
    }
}
