/*
 * Callback that receives the ITask that has ended.
 */
namespace Calnorex.Commons.Tasks
{
    public delegate void EndCallbackDelegate(ITask task);
}
