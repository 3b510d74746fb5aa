/*
 * Carries a failed command's error code, message and Local flag to event handlers; the constructor
 * sets all three and they are read-only afterwards.
 */
using System;

namespace Calnorex.Commons.Events.Commands
{
    public class CommandErrorEventArgs : EventArgs
    {
        public CommandErrorEventArgs(string errorCode, string errorMessage, bool local)
        {
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
            this.Local = local;
        }

        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public bool Local { get; private set; }
    }
}
