/*
 * Cinematic info for the dungeon reward, which works out a reward code from the reward item and
 * looks up the matching view definition when constructed.
 */
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Combat.Cinematics
{
	public class DungeonCompleteRewardInfo : CinematicInfo
	{
		public DungeonCompleteRewardInfo(ItemInfo rewardInfo, CombatRoomDefinition unitRoomDef) : base("GamePrefabs/Cinematics/DungeonCompleteReward")
		{
			RewardInfo = rewardInfo;
			UnitRoomDef = unitRoomDef;

			// RewardCode stays -1 unless the reward is an item trade value, which gives its code,
			// or an unlock trade value, which gives its lock id; the view lookup uses whichever
			// value results.
			RewardCode = -1;
			if (RewardInfo is ItemTradeValueInfo)
				RewardCode = (RewardInfo as ItemTradeValueInfo).code;
			else if (RewardInfo is UnlockTradeValueInfo)
				RewardCode = (RewardInfo as UnlockTradeValueInfo).lockId;

			ViewSettings vSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
			RewardView = vSettings.GetViewDefinition(RewardCode);
		}
		public ItemInfo RewardInfo { get; private set; }
		public CombatRoomDefinition UnitRoomDef { get; private set; }
		public int RewardCode { get; private set; }
		public ViewDefinition RewardView { get; private set; }
	}
}
