using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Commons.Tasks.Display
{
	/// <summary>
	/// The values of a wave presentation task: the squads of the wave that ended, those of the new
	/// wave and the opponent's, with the room left and the room entered.
	/// </summary>
	public class WavePresentationTaskFlow
	{
		public WavePresentationTaskFlow(CombatCameraController camera, CombatSquad[] oldSquads, CombatSquad[] newSquads, CombatSquad[] opponentSquads,
		                                CombatRoom oldRoom, CombatRoom newRoom)
		{
			Camera = camera;
			OldSquads = oldSquads;
			NewSquads = newSquads;
			OpponentSquads = opponentSquads;
			OldRoom = oldRoom;
			NewRoom = newRoom;
		}

		public CombatCameraController Camera { get; private set; }

		public CombatSquad[] OldSquads { get; private set; }

		public CombatSquad[] NewSquads { get; private set; }

		public CombatSquad[] OpponentSquads { get; private set; }

		public CombatRoom OldRoom { get; private set; }

		public CombatRoom NewRoom { get; private set; }
	}
}
