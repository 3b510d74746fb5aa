#region

using System;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Models.Timers
{
    /// <summary>
    /// Completes at a time; the timer manager that holds it raises timeCompleted then, once.
    /// </summary>
    public class Timer : IDisposable
    {
        public event TimerDelegate timeCompleted;

        public Timer(string id, object owner, DateTime time)
        {
            Id = id;
            Owner = owner;
            Time = time;
        }

        public string Id { get; private set; }

        public object Owner { get; private set; }

        public DateTime Time { get; private set; }

        public bool Disposed { get; private set; }

        public bool Fired { get; private set; }

        public bool IsCompleted()
        {
            return Fired || DateTimeHelper.Current() >= Time;
        }

        /// <summary>
        /// Raises timeCompleted unless it was raised already or the timer was disposed.
        /// </summary>
        public void Complete(bool wasPaused)
        {
            if (Fired || Disposed)
            {
                return;
            }
            Fired = true;
            if (timeCompleted != null)
            {
                timeCompleted(this, wasPaused);
            }
        }

        /// <summary>
        /// Drops the listeners; a disposed timer never completes.
        /// </summary>
        public void Dispose()
        {
            Disposed = true;
            timeCompleted = null;
        }
    }
}
