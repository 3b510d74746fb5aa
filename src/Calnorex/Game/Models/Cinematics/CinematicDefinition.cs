/*
 * Holds an immutable description of a cinematic: its name, an associated task name and a Lock, all
 * set once through the constructor.
 */
using Calnorex.Commons.Models.Locks;

namespace Calnorex.Game.Models.Cinematics
{
    public class CinematicDefinition
    {
        public CinematicDefinition(string name, string taskName, Lock lockDef)
        {
            this.Name = name;

            this.TaskName = taskName;

            this.Lock = lockDef;
        }

        public string Name { get; private set; }

        public string TaskName { get; private set; }

        public Lock Lock { get; private set; }
    }
}
