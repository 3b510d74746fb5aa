/*
 * Holds the parsed character configuration. Character definitions and manager definitions are each
 * keyed by a type string, and start conditions are kept as an ordered list.
 * CharacterSettingsParser builds one instance, and the constructor stores the passed collections
 * as given, without copying or checking them.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Character.Definition;
using Calnorex.Game.Models.Condition;

namespace Calnorex.Game.Settings.Character
{
    [UsedImplicitly]
    public class CharacterSettings : ISettings
    {
        public readonly Dictionary<string, CharacterDefinition> Definitions;
        public readonly Dictionary<string, CharacterManagerDefinition> ManagerDefinitions;
        public readonly List<ConditionDefinition> StartConditions;

        /// <summary>
        /// Parameters come in the order conditions, managers, characters. The readonly fields only
        /// fix the references, so any later change to these shared collections is visible through
        /// the settings.
        /// </summary>
        public CharacterSettings(List<ConditionDefinition> startCondition, 
            Dictionary<string, CharacterManagerDefinition> managerDefinitions, 
            Dictionary<string, CharacterDefinition> definitions)
        {
            StartConditions = startCondition;
            Definitions = definitions;
            ManagerDefinitions = managerDefinitions;
        }
    }
}
