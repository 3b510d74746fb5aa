/*
 * Describes a character state transition as a target id To, the conditions guarding it and an
 * optional follow-up id PostTo.
 */
using System.Collections.Generic;

using Calnorex.Game.Models.Condition;

namespace Calnorex.Game.Models.Character.Definition
{
    public class CharacterStateTransitionDefinition
    {
        public CharacterStateTransitionDefinition(int to, List<ConditionDefinition> conditions)
        {
            this.To = to;
            this.Conditions = conditions;
            // -1 is the PostTo value when none is given; the three-argument constructor replaces
            // it.
            this.PostTo = -1;
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so PostTo holds -1 until postTo is
        /// assigned.
        /// </summary>
        public CharacterStateTransitionDefinition(int to, List<ConditionDefinition> conditions, int postTo)
            : this(to, conditions)
        {
            this.To = to;
            this.Conditions = conditions;
            this.PostTo = postTo;
        }

        #region Public Properties

        public int To { get; private set; }
        
        public int PostTo { get; private set; }

        public List<ConditionDefinition> Conditions { get; private set; }
        #endregion
    }
}
