/*
 * Dynamic capability for a mission: its MissionDefinition, the UserArmy, a nullable enemy army
 * seed, and a battle state string, paralleling IArenaState.
 */
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Maps.Definitions;

namespace Calnorex.Game.Models.Capabilities.Maps
{
	public interface IMissionState : ICapability, IDynamicCapability
	{
		MissionDefinition Definition { get; }

		UserArmy UserArmy { get; set; }

		int? EnemyArmySeed { get; set; }


		string BattleState { get; set; }
	}
}
