/*
 * An Apply operation plus a HasChanges query, extended by stats and stat groups.
 */
namespace Calnorex.Commons.Models.Stats
{
    public interface ILifecycle
    {
        void Apply();
        bool HasChanges();
    }
}
