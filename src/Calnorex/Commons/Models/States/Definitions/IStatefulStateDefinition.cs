/*
 * One state of a stateful definition: an id and name, an optional state id to transform to, a list
 * of kept names, and lookups for its transitions and actions, the latter by name.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Models.States.Definitions
{
    public interface IStatefulStateDefinition
    {
        int Id { get; }
        string Name { get; }
        int? TransformTo { get; }
        List<string> Keeps { get; }
        IEnumerable<ITransitionDefinition> GetTransitions();
        Dictionary<string, IStateActionDefinition> GetActions();
        IStateActionDefinition GetAction(string name);
        bool HasAction(string name);
        ITransitionDefinition GetTransition(string name);
    }
}
