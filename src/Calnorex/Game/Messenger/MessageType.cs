/*
 * Enumerates message kinds with explicit values 0 through 12, so reordering the members does not
 * change any value.
 */
namespace Calnorex.Game.Messenger
{
	public enum MessageType
	{
		AddedCharacter = 0,
		RemovedCharacter = 1,
		AddedItemToGrid = 2,
		RemovedItemToGrid = 3,
		StartedCharacterTask = 4,
		ChangedState = 5,
		GridServiceReady = 6,
		EarnedReward = 7,
        UnitProduced = 8,
        ProduceUnits = 9,
		ChangedCharacterAssignation = 10,
		AssignedCharacter = 11,
		AddedCandidateAssignableItem = 12,
	}
}
