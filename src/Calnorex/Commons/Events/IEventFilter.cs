/*
 * Predicate over a sender and event args, limited to BasicEventArgs subtypes.
 */
namespace Calnorex.Commons.Events
{
    public delegate bool EventFilter<T>(object sender, T args) where T : BasicEventArgs;
}
