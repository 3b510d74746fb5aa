/*
 * Returns an integer advance for a given task definition.
 */
namespace Calnorex.Commons.Services.Goals.Processors
{
    using Calnorex.Commons.Models.Goals.Definitions;

    public interface IRetroactiveTaskProcessor
    {
        int GetTaskAdvance(TaskDefinition taskDefinition);
    }
}
