using System.Collections.Generic;

namespace Calnorex.Game.Models.Maps.Definitions
{
    /// <summary>
    /// The tutorial behaviours of a mission, by code (as "AVOID_UNIT_REMOVAL_ON_LOSE").
    /// </summary>
    public class TutorialConstraint
    {
        private HashSet<string> behaviours;

        public TutorialConstraint(HashSet<string> behaviours)
        {
            this.behaviours = behaviours;
        }

        public bool HasBehaviuor(string code)
        {
            return behaviours.Contains(code);
        }
    }
}
