/*
 * Holds the data for one character state: its numeric id, name, outgoing transitions and task
 * references, all set once in the constructor and read-only afterward.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Tasks.Definitions;

namespace Calnorex.Game.Models.Character.Definition
{
    /// <summary>
    /// Class that defines a character state.
    /// </summary>
    public class CharacterStateDefinition
    {
        public CharacterStateDefinition(int id,
                                        string name,
                                        List<CharacterStateTransitionDefinition> transitions,
                                        List<TaskRefDefinition> tasks)
        {
            this.ID = id;
            this.Name = name;
            this.Transitions = transitions;
            this.Tasks = tasks;
        }

        #region Public Properties
        public int ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The stored lists are the caller's own instances, so later changes to those lists show
        /// through here.
        /// </summary>
        public List<CharacterStateTransitionDefinition> Transitions { get; private set; }

        public List<TaskRefDefinition> Tasks { get; private set; }
        #endregion
    }
}
