/*
 * Buys the opening of a lock through the lock service, paying with the given buy method, and
 * builds the message that asks the server for the same unlock. The flags feed both the local
 * context and the message body.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Opens a lock before its conditions are met, paying its buy method.
    /// </summary>
    public class BuyUnlockCommand : DeferredCommand
    {
        private ILockService LockService { get; set; }

        [Parameter]
        public int LockId { get; set; }

        [Parameter]
        public string BuyMethod { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            LockService.BuyUnlock(LockId, BuyMethod, context);
            // The result holds what GetInfo reads from the context after BuyUnlock has used it.
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            // The lock id goes under the key lock, alongside buyMethod and flags.
            body.Add("lock", LockId);
            body.Add("buyMethod", BuyMethod);
            body.Add("flags", DeferredCommandMessage.GetJSON(Flags));
            return new DeferredCommandMessage("com.calnorex.game.flex.command.commerce.BuyUnlockRemoteCommand", body);
        }
    }
}
