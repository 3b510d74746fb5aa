using Calnorex.Commons.Events;

namespace Calnorex.Commons.Models.Goals
{
    /// <summary>
    /// Defines an contract for an achievable task.
    /// </summary>
    public interface IMission
    {
        /// <summary>
        /// Notifies the task of an event.
        /// </summary>
        /// <param name="args">Event details.</param>
        /// <returns>True if the event should be processed.</returns>
        bool NotifyEvent(BasicEventArgs args);

        /// <summary>
        /// Checks whether this task was completed or not.
        /// </summary>
        /// <returns>True if succeeded.</returns>
        bool CheckAccomplished();

        /// <summary>
        /// Checks if the mission state was updated.
        /// </summary>
        bool IsUpdated();
    }
}
