#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Loading
{
    /// <summary>
    /// Represents a set of loading tasks put together into a container.
    /// </summary>
    /// <seealso cref="ILoadingTask"/>
    public interface ILoadingTaskContainer
    {
        float Progress { get; }

        /// <summary>
        /// A set of task names, so each name appears at most once.
        /// </summary>
        HashSet<string> RunningTasks { get; }

        /// <summary>
        /// Tasks are registered under an id, and the call returns an ILoadingTask.
        /// </summary>
        ILoadingTask AddTask(string taskId, ILoadingTask task);

        /// <summary>
        /// Takes several ids at once through params.
        /// </summary>
        void UnlockTasks(params string[] tasksIds);

        void Start();

        void Stop();
    }
}
