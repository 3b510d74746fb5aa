/*
 * Thin wrapper over the user's nickname: reading comes from the user info service, while a change
 * is sent through the game command service, and its OperationResult is returned to the caller as
 * is.
 */
using Calnorex.Commons.Backend;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Models;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Users;

namespace Calnorex.Game.Facades.Users
{
	public class UserFacade : BaseFacade
	{

		/******************************
		/        SERVICES
		/*****************************/

		private IUserInfoService UserInfoService { get; set; }

		private IGameCommandService CommandService { get; set; }

		/******************************
		/        METHODS
		/*****************************/

		public string GetNickname()
		{
			return UserInfoService.GetNickname();
		}

		public OperationResult SetNickname(string nickname)
		{
			return CommandService.SetNickname(nickname);
		}
	}
}
