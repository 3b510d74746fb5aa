#region

using System;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Commands
{
    /// <summary>
    /// An operation that needs the server's answer: the result that ProcessResponse makes of the
    /// answer, or the error, reaches the Callback.
    /// </summary>
    public abstract class OnlineCommand : Command<OnlineMessage>
    {
        public Action<OperationResult> Callback { get; set; }

        public override OnlineMessage GetMessage()
        {
            OnlineMessage message = base.GetMessage();
            message.SuccessCallback = OnSuccess;
            message.ErrorCallback = OnError;
            return message;
        }

        /// <summary>
        /// The response is the server's answer to this message, its data under "data".
        /// </summary>
        protected abstract OperationResult ProcessResponse(JSONValue response);

        private void OnSuccess(JSONValue response)
        {
            OperationResult result;
            try
            {
                result = ProcessResponse(response);
            }
            catch (Exception e)
            {
                log.Error("Cannot process the answer of " + GetType().Name, e);
                result = new OperationResult("response", e.Message);
            }
            Done(result);
        }

        private void OnError(string errorCode, string errorMessage)
        {
            log.WarnFormat("{0} failed: {1} {2}", GetType().Name, errorCode, errorMessage);
            Done(new OperationResult(errorCode, errorMessage));
        }

        private void Done(OperationResult result)
        {
            if (Callback != null)
            {
                Callback(result);
            }
        }
    }
}
