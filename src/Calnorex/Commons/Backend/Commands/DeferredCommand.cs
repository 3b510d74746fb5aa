#region

using System.Collections.Generic;
using Calnorex.Commons.Backend.Checks;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Randoms;

#endregion

namespace Calnorex.Commons.Backend.Commands
{
    /// <summary>
    /// An operation the client does at once on its own data; its message follows to the server,
    /// which repeats it. Execute runs before the message is made.
    /// </summary>
    public abstract class DeferredCommand : Command<DeferredMessage>
    {
        protected IRandomService RandomService { get; set; }

        protected ICheckValuesGenerator CheckValuesGenerator { get; set; }

        public abstract OperationResult Execute();

        /// <summary>
        /// Adds the last random number drawn and the check values, where the context has a random
        /// service and a checks generator.
        /// </summary>
        public override DeferredMessage GetMessage()
        {
            DeferredMessage message = base.GetMessage();
            if (RandomService != null)
            {
                message.LastRandom = RandomService.LastInteger();
            }
            if (CheckValuesGenerator != null)
            {
                message.CheckValues = CheckValuesGenerator.Generate();
            }
            return message;
        }

        /// <summary>
        /// The values the operation left in its context, for the command's result.
        /// </summary>
        protected Dictionary<string, object> GetInfo(IOperationContext context)
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            foreach (string key in context.Keys)
            {
                info[key] = context.Get(key);
            }
            return info;
        }
    }
}
