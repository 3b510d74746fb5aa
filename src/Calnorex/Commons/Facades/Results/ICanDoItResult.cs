/*
 * Result type that exposes only whether the check succeeded.
 */
namespace Calnorex.Commons.Facades.Results
{
    public interface ICanDoItResult
    {
        bool Success { get; }
    }
}
