/*
 * Shows one day's slot in the daily reward list. SetData takes a DailyRewardSlot and marks it as
 * today, a past day or a later day; Refresh then toggles named children from the slot's collected
 * and activated flags. TryCollect asks the daily bonus facade to collect that day and, if it
 * succeeds, plays a sound and refreshes the view.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.DailyBonuses;
using Calnorex.Game.Models.DailyBonuses;

public class DailyRewardItemView : GenericSlotView
{
    public RewardViewController RewardHolder;
    public GameObject CollectBtn;

    public GameObject TodayHolder;
    public GameObject BackDayHolder;
    public GameObject NextDayHolder;

    public override bool RequiresContext
    {
        get { return false; }
    }

    public DailyRewardSlot Slot
    {
        get;
        private set;
    }

    public override void SetData(IGenericSlot slot)
    {
        base.SetData(slot);
        // The cast throws if a slot of another type is passed in.
        Slot = (DailyRewardSlot)slot;
        SetupView();
    }

    public void TryCollect()
    {
        // Only an activated day that has not been collected can be collected.
        if (Slot.Activated && !Slot.Collected)
        {
            DailyBonusFacade facade = Context.Instance.GetObject<DailyBonusFacade>("dailyBonusFacade");
            if (facade.TryCollect(Slot.Day).Success)
            {
                SoundManager sfxManager = Context.Instance.GetObject<SoundManager>();
                sfxManager.PlaySound("DailyReward");
                Refresh();
            }
        }
    }

    private void SetupView()
    {
        RewardHolder.SetInfo(Slot.Reward);

        TodayHolder.SetActive(false);
        BackDayHolder.SetActive(false);
        NextDayHolder.SetActive(false);

        if (Slot.Today)
        {
            TodayHolder.SetActive(true);
        }
        else if (Slot.BackDay)
        {
            BackDayHolder.SetActive(true);
        }
        else
        {
            NextDayHolder.SetActive(true);
        }

        Refresh();
    }

    private void Refresh()
    {
        GameObject check = UnityUtils.GetGameObjectByName(gameObject, "check");
        GameObject exit = UnityUtils.GetGameObjectByName(gameObject, "xmark");

        check.SetActive(Slot.Collected);
        // The x mark shows for days that are neither activated nor disabled; later days, which
        // DailyRewardPopup builds as disabled, show neither mark unless activated.
        exit.SetActive(!Slot.Activated && !Slot.Disabled);

        // Whether the day can be collected drives the button, the effect and the Day/DayCollect
        // pair; Cost versus CostCollect follows Today instead.
        bool available = !Slot.Collected && Slot.Activated;
        CollectBtn.SetActive(available);
        UnityUtils.GetGameObjectByName(gameObject, "DailyFx").SetActive(available);
        UnityUtils.GetGameObjectByName(gameObject, "Cost").SetActive(!Slot.Today);
        UnityUtils.GetGameObjectByName(gameObject, "CostCollect").SetActive(Slot.Today);

        UnityUtils.GetGameObjectByName(gameObject, "Day").SetActive(!available);
        UnityUtils.GetGameObjectByName(gameObject, "DayCollect").SetActive(available);
    }
}
