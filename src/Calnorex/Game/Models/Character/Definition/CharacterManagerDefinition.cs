using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Game.Models.Condition;

namespace Calnorex.Game.Models.Character.Definition
{
    /// <summary>
    /// Pairs a manager type with the character type it generates and the conditions attached to it.
    /// </summary>
    public class CharacterManagerDefinition
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterManagerDefinition"/> class.
        /// </summary>
        /// <param name='type'>
        /// Type identifier for this character manager definition.
        /// </param>
        /// <param name='character'>
        /// Character type identifier to generate.
        /// </param>
        /// <param name='taskListParameterDefinition'>
        /// Task definition to create tasks this character. This character will be a parameter of this task definition.
        /// </param>
        public CharacterManagerDefinition(string type, string character, 
            TaskParameterListDefinition taskListParameterDefinition,
            List<ConditionDefinition> conditions)
        {
            // The task list definition is accepted but not stored, so nothing passed there is kept
            // on this object.
            this.Conditions = conditions;
            this.Type = type;
            this.Character = character;
        }

        #endregion

        #region Public Properties

        public string Type { get; private set; }

        public string Character { get; private set; }

        public List<ConditionDefinition> Conditions { get; private set; }

        #endregion
    }
}
