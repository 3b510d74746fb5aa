using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.DailyBonuses;
using Calnorex.Game.Models.DailyBonuses.Definitions;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.DailyBonuses;
using Calnorex.Game.Settings.DailyBonuses;

namespace Calnorex.Game.Facades.DailyBonuses
{
    /// <summary>
    /// The days of the player's daily bonus grid, as the popup shows them, and their collection.
    /// </summary>
    public class DailyBonusFacade : BaseFacade
    {
        private IDailyBonusService DailyBonusService { get; set; }
        private IGameCommandService CommandService { get; set; }
        private GameItemFacade ItemFacade { get; set; }

        public int GetCurrentDay()
        {
            return DailyBonusService.GetCurrentDay();
        }

        /// <summary>
        /// Every day of the current grid, from day 0.
        /// </summary>
        public IList<DailyBonus> GetDailyBonuses()
        {
            var bonuses = new List<DailyBonus>();
            for (int day = 0; day < GetGridDefinition().Size; day++)
            {
                bonuses.Add(GetDailyBonus(day));
            }
            return bonuses;
        }

        public DailyBonus GetDailyBonus(int day)
        {
            var definition = GetGridDefinition().GetDailyBonus(day);
            return new DailyBonus(DailyBonusService.IsActivated(day), DailyBonusService.IsCollected(day), ItemFacade.GetRewardItemInfo(definition.Reward));
        }

        /// <summary>
        /// True when a day is activated and not yet collected.
        /// </summary>
        public bool HasReadyDailyBonuses()
        {
            for (int day = 0; day < GetGridDefinition().Size; day++)
            {
                if (DailyBonusService.IsActivated(day) && !DailyBonusService.IsCollected(day))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only an activated day that was not collected can be collected.
        /// </summary>
        public OperationResult TryCollect(int day)
        {
            if (!DailyBonusService.IsActivated(day) || DailyBonusService.IsCollected(day))
            {
                return new OperationResult("fail", "Daily bonus " + day + " cannot be collected");
            }
            return CommandService.CollectDailyBonus(day);
        }

        private DailyBonusGridDefinition GetGridDefinition()
        {
            return SettingsModel.Instance.GetSettings<DailyBonusSettings>().GetDefinition(DailyBonusService.GetCurrentGridId());
        }
    }
}
