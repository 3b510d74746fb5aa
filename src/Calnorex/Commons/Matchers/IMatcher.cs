/*
 * Collects rules on values of type T and reports whether they are met for a current value.
 */
#region

using Calnorex.Commons.Matchers.Rules;

#endregion

namespace Calnorex.Commons.Matchers
{
    public interface IMatcher<T>
    {
        bool Met(T currentValue);

        void AddRule(IRule<T> rule);
    }
}
