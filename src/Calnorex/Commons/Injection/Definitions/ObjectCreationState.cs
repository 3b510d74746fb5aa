/*
 * Creation progress of an object: not created, in progress, or created.
 */
namespace Calnorex.Commons.Injection.Definitions
{
    public enum ObjectCreationState
    {
        NotCreated,
        InProgress,
        Created
    }
}
