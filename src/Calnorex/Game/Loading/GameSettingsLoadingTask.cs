/*
 * Configures the common settings loading task for the game. GetParsers supplies one parser per
 * settings file, and OverrideMappers puts game mappers in place of common ones.
 */
using System.Collections.Generic;

using Calnorex.Commons.Loading;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Game.Settings.Parsers;
using Calnorex.Game.Settings.Parsers.Mappers.Items;
using Calnorex.Game.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Settings.Parsers.Mappers.Trades;

namespace Calnorex.Game.Loading
{
	/// <summary>
	/// Loads the game's settings files from "Data/", in the order their mappers need them.
	/// </summary>
	public class GameSettingsLoadingTask : SettingsLoadingTask
	{
		#region Constructors
		/// <summary>
		/// weight defaults to 1 and is passed straight to the base task.
		/// </summary>
		public GameSettingsLoadingTask(float weight = 1f)
			: base(weight)
		{ }
		#endregion

		#region Methods overrides
		/// <summary>
		/// This is an iterator, so each parser is created only when the base task asks for the next
		/// one. They come in the listed order, and moving a line changes the point at which its
		/// file is handed over.
		/// </summary>
		protected override IEnumerable<ISettingsParser> GetParsers()
		{
			// The only parser created without a path.
			yield return new GameTaskSettingsParser();
			// Paths are relative and carry no extension.
			yield return new SoundSettingsParser("Data/sound-config");
			yield return new AssetsSettingsParser("Data/assets-config");
			yield return new CharacterSettingsParser("Data/character-config");
			yield return new GameGeneralSettingsParser("Data/general-config");
			yield return new CounterSettingsParser("Data/counter-config");
			yield return new GridSettingsParser("Data/grid-config");
			yield return new ViewSettingsParser("Data/view-config");
			yield return new RarityViewSettingsParser("Data/rarity-view-config");
			yield return new GameInitialItemSettingsParser("Data/initial-items-config");
			yield return new GameItemSettingsParser("Data/item-config");
			yield return new ItemSortSettingsParser("Data/item-sort-config");
			yield return new MapSettingsParser("Data/maps-config");
			yield return new MapViewSettingsParser("Data/mission-view-config");
			yield return new ArenaSettingsParser("Data/multiplayer-config");
			yield return new SeaCombatViewSettingsParser("Data/seacombat-view-config");
			yield return new CombatViewSettingsParser("Data/combat-view-config");
			yield return new CombatTerrainsViewSettingsParser("Data/combat-terrains-view-config");
			yield return new CombatSettingsParser("Data/combat-config");
			yield return new CombatTeamSettingsParser("Data/team-config");
			yield return new GoalSettingsParser("Data/goal-config");
			yield return new GamingSettingsParser("Data/gaming-config");
			yield return new TutorialSettingsParser("Data/tutorial-config");
			yield return new HeroCustomizationSettingsParser("Data/hero-customization-config");
			yield return new CinematicsSettingsParser("Data/cinematics-config");
			yield return new EventSettingsParser("Data/event-config");
			yield return new NotificationSettingsParser("Data/notification-config");
		}

		/// <summary>
		/// The game's mappers that stand in for common ones (MapperFactory.Override) go here.
		/// </summary>
		protected override void OverrideMappers()
		{
			// Each call names the common mapper by its type argument and supplies the game
			// instance used in its place. The reward, trade value, item definition and both
			// unlock-condition mappers are replaced.
			MapperFactory.Override<RewardMapper>(new GameRewardMapper());
			MapperFactory.Override<UserStatTradeValueMapper>(new GameUserStatTradeValueMapper());
			MapperFactory.Override<ItemDefinitionMapper>(new GameItemDefinitionMapper());
			MapperFactory.Override<UserStatsUnlockConditionMapper>(new GameUserStatsUnlockConditionMapper());
			MapperFactory.Override<MultipleUnlockConditionMapper>(new GameMultipleUnlockConditionMapper());
		}
		#endregion
	}
}
