#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.States.Definitions
{
    /// <summary>
    /// One state of a stateful item (item settings, "state"): its actions by type and its
    /// transitions in the order they were written.
    /// </summary>
    public class StatefulStateDefinition : IStatefulStateDefinition
    {
        private readonly List<ITransitionDefinition> transitions = new List<ITransitionDefinition>();
        private readonly Dictionary<string, IStateActionDefinition> actions = new Dictionary<string, IStateActionDefinition>();

        public StatefulStateDefinition(int id, string name, int? transformTo, List<string> keeps)
        {
            Id = id;
            Name = name;
            TransformTo = transformTo;
            Keeps = keeps ?? new List<string>();
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The code of the item that an item entering this state becomes; 0 removes the item.
        /// </summary>
        public int? TransformTo { get; private set; }

        /// <summary>
        /// The counters that an item in this state hands on to the item it becomes.
        /// </summary>
        public List<string> Keeps { get; private set; }

        public void AddAction(IStateActionDefinition action)
        {
            actions[action.Type] = action;
        }

        public void AddTransition(ITransitionDefinition transition)
        {
            transitions.Add(transition);
        }

        public IEnumerable<ITransitionDefinition> GetTransitions()
        {
            return transitions;
        }

        /// <summary>
        /// The actions a player may run in this state; internal ones are left out.
        /// </summary>
        public Dictionary<string, IStateActionDefinition> GetActions()
        {
            var result = new Dictionary<string, IStateActionDefinition>();
            foreach (KeyValuePair<string, IStateActionDefinition> action in actions)
            {
                if (!action.Value.IsInternal)
                {
                    result.Add(action.Key, action.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Null when the state has no action of that type.
        /// </summary>
        public IStateActionDefinition GetAction(string name)
        {
            IStateActionDefinition action;
            return name != null && actions.TryGetValue(name, out action) ? action : null;
        }

        public bool HasAction(string name)
        {
            return GetAction(name) != null;
        }

        /// <summary>
        /// The first transition of that name; null when there is none.
        /// </summary>
        public ITransitionDefinition GetTransition(string name)
        {
            return transitions.Find(transition => transition.Name == name);
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Id);
        }
    }
}
