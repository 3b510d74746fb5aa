#region

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Loading
{
    /// <summary>
    /// Represents a loading task that may be loaded asynchronously.
    /// </summary>
    /// <seealso cref="LoadingTaskContainer"/>
    public interface ILoadingTask
    {
        /// <summary>
        /// Returns the name of the task.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Weight is a float, used to weigh tasks against each other.
        /// </summary>
        float Weight { get; }

        /// <summary>
        /// Settable, linking the task back to the container that holds it.
        /// </summary>
        ILoadingTaskContainer Container { get; set; }

        /// <summary>
        /// Sets up the task.
        /// </summary>
        void SetUp();

        /// <summary>
        /// Corresponds to the clean up resources part of the lifecycle of the task instance.
        /// </summary>
        void TearDown();

        /// <summary>
        /// Starts the task loading.
        /// </summary>
        /// <seealso cref="LoadingTaskContainer.Start"/>
        IEnumerator Run();

        /// <summary>
        /// Stops the task; IsHalted reports the result afterwards.
        /// </summary>
        void Halt();

        /// <summary>
        /// Dependencies are task names. AddDependencies takes several at once through params.
        /// </summary>
        IList<string> Dependencies { get; }

        void AddDependencies(params string[] dependencies);

        /// <summary>
        /// Pairs with ILoadingTaskContainer.UnlockTasks. IsUnlocked reports the result.
        /// </summary>
        void Unlock();

        /// <summary>
        /// Registers a callback; it does not run the task.
        /// </summary>
        void OnComplete(Action callback);

        float Progress { get; }

        bool IsCompleted { get; }

        bool IsStarted { get; }

        bool IsHalted { get; }

        bool IsUnlocked { get; }
    }
}
