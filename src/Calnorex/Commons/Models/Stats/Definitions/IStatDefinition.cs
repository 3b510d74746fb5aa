/*
 * A stat definition that exposes only its stat unit.
 */
namespace Calnorex.Commons.Models.Stats.Definitions
{
    public interface IStatDefinition
    {
        IStatUnit Unit { get; }
    }
}
