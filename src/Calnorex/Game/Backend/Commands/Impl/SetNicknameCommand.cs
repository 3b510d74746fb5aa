using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Users;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class SetNicknameCommand : DeferredCommand
    {
        private IUserInfoService UserInfoService { get; set; }

        [Parameter]
        public string Nickname { get; set; }

        /// <summary>
        /// An empty nickname is refused by the user info service, and nothing is sent.
        /// </summary>
        public override OperationResult Execute()
        {
            UserInfoService.SetNickname(Nickname);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new SetNicknameMessage(Nickname);
        }
    }
}
