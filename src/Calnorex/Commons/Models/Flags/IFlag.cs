/*
 * A flag whose sole member is its integer number.
 */
namespace Calnorex.Commons.Models.Flags
{
    public interface IFlag
    {
        int Number { get; }
    }
}
