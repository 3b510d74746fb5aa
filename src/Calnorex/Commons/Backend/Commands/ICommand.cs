/*
 * Generic command that produces a message of type T and carries a settable execution time.
 */
#region

using System;
using Calnorex.Commons.Backend.Messages;

#endregion

namespace Calnorex.Commons.Backend.Commands
{
    public interface ICommand<T> where T : IMessage
    {
        DateTime ExecutionTime { get; set; }

        T GetMessage();
    }
}
