/*
 * Marks a notice as read through the notice service, with or without claiming its rewards, and
 * builds the read message for the server with the same notice id and choice.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Notices;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Marks a notice as read, taking its rewards when the player claims them.
    /// </summary>
    public class ReadNoticeCommand : DeferredCommand
    {
        private INoticeService NoticeService { get; set; }

        [Parameter]
        public long Id { get; set; }

        [Parameter]
        public bool ClaimRewards { get; set; }

        public override OperationResult Execute()
        {
            // No context is made here, so the result carries no info.
            NoticeService.ReadNotice(Id, ClaimRewards);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            body.Add("notice", Id);
            // ClaimRewards travels under the key accepted. Id is a long, matching the long ids
            // that GetNoticesCommand reads.
            body.Add("accepted", ClaimRewards);
            return new DeferredCommandMessage("com.calnorex.game.flex.command.notice.ReadNoticeRemoteCommand", body);
        }
    }
}
