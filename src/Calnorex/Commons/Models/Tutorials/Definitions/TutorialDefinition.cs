using Calnorex.Commons.Models.Locks;

namespace Calnorex.Commons.Models.Tutorials.Definitions
{
    /// <summary>
    /// A tutorial of the tutorial settings: the task script it runs, when it may run (its lock,
    /// checked against the game event that happens) and, among several, which first (the highest
    /// Priority). An Ignorable one is a short message shown at once, beside any tutorial.
    /// </summary>
    public class TutorialDefinition
    {
        public TutorialDefinition(string name, string taskName, int priority, bool ignorable, Lock lockObject)
        {
            Name = name;
            TaskName = taskName;
            Priority = priority;
            Ignorable = ignorable;
            Lock = lockObject;
        }

        public string Name { get; private set; }

        public string TaskName { get; private set; }

        public int Priority { get; private set; }

        public bool Ignorable { get; private set; }

        public Lock Lock { get; private set; }
    }
}
