/*
 * Reports whether the implementing object requires a context.
 */
namespace Calnorex.Commons.Injection
{
    public interface IContextAware
    {
        bool RequiresContext { get; }
    }
}
