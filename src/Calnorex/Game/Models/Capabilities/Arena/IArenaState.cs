/*
 * Dynamic capability holding arena battle data: the user's army, a nullable opponent id, and a
 * battle state string.
 */
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Game.Models.Armies;

namespace Calnorex.Game.Models.Capabilities.Arena
{
	public interface IArenaState : ICapability, IDynamicCapability
	{
		UserArmy UserArmy { get; set; }

		long? OpponentId { get; set; }

		string BattleState { get; set; }
	}
}
