/*
 * Holds the slot data for one daily reward: it stores only the day index and the disabled flag.
 * The reward details, Collected, Activated, Today and BackDay are read from the daily bonus facade
 * on each property access. ReplaceObj builds fresh localisation values from those reads.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.DailyBonuses;
using Calnorex.Game.Models.DailyBonuses;

public class DailyRewardSlot : GenericSlotBase
{
    public DailyRewardSlot(int day, bool disabled)
    {
        Day = day;
        Disabled = disabled;
    }

    public override string AssetPath
    {
        get { return "Popups/DailyRewardItem"; }
    }

    public override System.Collections.Generic.Dictionary<string, object> ReplaceObj
    {
        get
        {
            // A new dictionary on each call; "day" is one-based, so Day 0 shows as 1, and "today"
            // is the lower-case text "true" or "false".
            Dictionary<string, object> replaceObj = new Dictionary<string, object>();
            replaceObj.Add("cost", Quantity);
            replaceObj.Add("day", Day + 1);
            replaceObj.Add("today", Today.ToString().ToLower());
            replaceObj.Add("itemName", Name);
            return replaceObj;
        }
    }

    public Calnorex.Commons.Facades.Items.ItemInfo Reward
    {
        get
        {
            return Bonus.Reward;
        }
    }

    public string Name
    {
        get
        {
            return Bonus.Reward.name;
        }
    }

    public string Icon
    {
        get
        {
            return Bonus.Reward.iconName;
        }
    }

    public string Atlas
    {
        get
        {
            return Bonus.Reward.atlasName;
        }
    }

    public int Quantity
    {
        get
        {
            return Bonus.Reward.quantity;
        }
    }

    public bool Collected
    {
        get { return Bonus.Collected; }
    }

    public bool Activated
    {
        get { return Bonus.Activated; }
    }

    public bool Disabled
    {
        get;
        private set;
    }

    public int Day
    {
        get;
        private set;
    }

    public bool Today
    {
        get
        {
            // Today and BackDay compare against the facade's current day on every read, so they
            // follow it without the slot being rebuilt; days after it are neither.
            DailyBonusFacade facade = Context.Instance.GetObject<DailyBonusFacade>("dailyBonusFacade");
            return facade.GetCurrentDay() == Day;
        }
    }

    public bool BackDay
    {
        get
        {
            DailyBonusFacade facade = Context.Instance.GetObject<DailyBonusFacade>("dailyBonusFacade");
            return facade.GetCurrentDay() > Day;
        }
    }

    public DailyBonus Bonus
    {
        get
        {
            DailyBonusFacade facade = Context.Instance.GetObject<DailyBonusFacade>("dailyBonusFacade");
            // Each Bonus read, and so each reward property, fetches the bonus for Day from the
            // facade again.
            return facade.GetDailyBonus(Day);
        }
    }
}
