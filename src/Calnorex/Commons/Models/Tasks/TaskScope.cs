/*
 * Three task scopes, where the zero-valued default is CurrentScope.
 */
namespace Calnorex.Commons.Models.Tasks
{
    public enum TaskScope
    {
        CurrentScope,
        All,
        Error
    }
}
