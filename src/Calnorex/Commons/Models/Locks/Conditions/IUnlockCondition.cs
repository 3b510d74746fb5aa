/*
 * An unlock condition whose only member is its name.
 */
namespace Calnorex.Commons.Models.Locks.Conditions
{
    public interface IUnlockCondition
    {
        string Name { get; }
    }
}
