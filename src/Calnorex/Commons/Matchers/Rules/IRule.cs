/*
 * A single test on a target of type T.
 */
namespace Calnorex.Commons.Matchers.Rules
{
    public interface IRule<T>
    {
        bool Met(T target);
    }
}
