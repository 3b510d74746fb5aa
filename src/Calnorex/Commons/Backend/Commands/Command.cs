#region

using System;
using System.Reflection;
using log4net;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Utils;

#endregion

namespace Calnorex.Commons.Backend.Commands
{
    /// <summary>
    /// A player's operation: the command service stamps its execution time and sends the message
    /// it makes to the server.
    /// </summary>
    public abstract class Command<T> : ICommand<T> where T : Message
    {
        protected readonly ILog log;

        protected Command()
        {
            log = LogManager.GetLogger(GetType());
        }

        public DateTime ExecutionTime { get; set; }

        /// <summary>
        /// The message for the server, stamped with the execution time.
        /// </summary>
        public virtual T GetMessage()
        {
            T message = CreateCustomMessage();
            message.Timestamp = DateTimeHelper.GetTimestamp(ExecutionTime);
            return message;
        }

        protected abstract T CreateCustomMessage();

        /// <summary>
        /// Sets the [Parameter] property of that name, for a command known by its context id only.
        /// </summary>
        public void SetParameter(string name, object value)
        {
            PropertyInfo property = GetType().GetProperty(name);
            if (property == null || !property.IsDefined(typeof(ParameterAttribute), true))
            {
                throw new ArgumentException(GetType().Name + " has no parameter " + name);
            }
            property.SetValue(this, value, null);
        }
    }
}
