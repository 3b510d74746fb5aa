/*
 * A stat unit identified by name; stat groups look stats up by it.
 */
namespace Calnorex.Commons.Models.Stats
{
    public interface IStatUnit
    {
        string Name { get; }
    }
}
