/*
 * Condition that is met when the tile under the configured character is walkable in MapManager. It
 * sends no change notifications. Each Accomplished call reads the character and its position
 * again.
 */
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Condition
{
	/// <summary>
	/// Character is on walkable tile condition.
	/// </summary>
	public class CharacterIsOnWalkableTileCondition : PausableCondition
	{
		public PathFindingMapManager MapManager { get; set; }
		
		private TilePosition tilePosition;
		
		public override void Initiate()
		{
		}
								
		public override bool Accomplished()
		{
			Setup();
			bool answer = MapManager.IsWalkable(tilePosition.x, tilePosition.y);
			return DoInvert(answer);
		}
		
		private void Setup()
		{
			CharacterActorController character = Properties["character"].GetValue<CharacterActorController>();
			// World x and z are truncated to tile coordinates, so (3.7, 0, 5.2) gives tile (3, 5).
			tilePosition = new TilePosition((int)character.GetPosition().x, (int)character.GetPosition().z);
		}
	}
}
