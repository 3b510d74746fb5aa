using System;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Character.Definition
{
    
    /// <summary>
    /// Defined a character type and the list of states it can work with.
    /// </summary>
    public class CharacterDefinition 
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CharacterDefinition"/> class.
        /// </summary>
        /// <param name='type'>
        /// Type identifier for this character definition.
        /// </param>
        public CharacterDefinition(string type, List<CharacterStateDefinition> states, string viewPath)
        {
            // The list is stored as passed, with no copy, so later changes by the caller show
            // through. AnimatorPath is never set here and stays null.
            this.Type = type;
            this.States = states;
            this.ViewPath = viewPath;
        }

        #endregion

        #region Public Properties

        public string Type { get; private set; }

        public List<CharacterStateDefinition> States { get; private set; }

        public string ViewPath { get; private set; }

        /// <summary>
        /// Gets the animator path.
        /// </summary>
        /// <value>The animator path.</value>
        public string AnimatorPath { get; private set; }
        #endregion
    }
}
