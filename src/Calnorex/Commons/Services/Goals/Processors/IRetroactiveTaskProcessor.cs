using Calnorex.Commons.Models.Goals.Definitions;

namespace Calnorex.Commons.Services.Goals.Processors
{
    /// <summary>
    /// Works out progress already made on a task before it starts.
    /// </summary>
    public interface IRetroactiveTaskProcessor
    {
        int GetTaskAdvance(TaskDefinition taskDefinition);
    }
}
