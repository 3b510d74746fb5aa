/*
 * Shows the daily bonuses as a horizontally scrolled grid of DailyRewardSlot items built from the
 * daily bonus facade. Init builds one slot per bonus, numbered from 0, and then runs the base
 * setup. After the popup shows, the scroll panel is anchored to fill its parent panel and today's
 * item is centred. MoveLeft and MoveRight move the centred item by one and switch UICenterOnChild
 * on for a second when it is off; Removing stops any coroutines still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.DailyBonuses;
using Calnorex.Commons.Popups;

public class DailyRewardPopup : GenericItemsListPopup
{
    public UIPanel ScrollView;

    public DailyRewardPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        CloseButtonEnabled = true;
    }

    protected override void Init()
    {
        // Horizontal soft clipping is set to zero only when the popup sits under a UIRoot.
        UIRoot root = GetComponentInParent<UIRoot>();
        if (root != null)
        {
            Vector2 clip = ScrollView.clipSoftness;
            clip.x = 0;
            ScrollView.clipSoftness = clip;
        }

        // Query DailyBonuses model        
        DailyBonusFacade facade = Context.Instance.GetObject<DailyBonusFacade>("dailyBonusFacade");
        var bonuses = facade.GetDailyBonuses();

        var icons = new string[] {"foodIcon", "goldIcon"};

        // Convert to Slots
        var slots = new List<IGenericSlot>();
        int count = 0;
        int currentDay = facade.GetCurrentDay();
        foreach (var d in bonuses)
        {
            // Slot index equals bonus index, and days after the current one are disabled. Example:
            // with current day 2, slots 0 to 2 are enabled and slot 3 onward is disabled.
            slots.Add(new DailyRewardSlot(count, count > currentDay));
            count++;
        }
        // Set
        SetPopup(slots);

        base.Init();
    }

    protected override UIGrid GetSlotsHolder()
    {
        return UnityUtils.GetComponentByName<UIGrid>(gameObject, "Scroll View/holder");
    }

    protected override void AfterShow()
    {
        base.AfterShow();

        // All four edges are anchored with zero offsets to the nearest UIPanel above the scroll
        // view's parent, so the scroll area fills it: left and bottom at relative 0, right and top
        // at 1.
        ScrollView.leftAnchor.target = ScrollView.parent.GetComponentInParent<UIPanel>().transform;
        ScrollView.leftAnchor.absolute = 0;
        ScrollView.leftAnchor.relative = 0;

        ScrollView.rightAnchor.target = ScrollView.parent.GetComponentInParent<UIPanel>().transform;
        ScrollView.rightAnchor.absolute = 0;
        ScrollView.rightAnchor.relative = 1;

        ScrollView.topAnchor.target = ScrollView.parent.GetComponentInParent<UIPanel>().transform;
        ScrollView.topAnchor.absolute = 0;
        ScrollView.topAnchor.relative = 1;

        ScrollView.bottomAnchor.target = ScrollView.parent.GetComponentInParent<UIPanel>().transform;
        ScrollView.bottomAnchor.absolute = 0;
        ScrollView.bottomAnchor.relative = 0;
        ScrollView.ResetAndUpdateAnchors();

        // Starts centring on today's item; every child of the holder is expected to carry a
        // DailyRewardItemView.
        foreach (Transform t in GetSlotsHolder().transform)
        {
            var item = t.GetComponent<DailyRewardItemView>();
            if (item.Slot.Today)
            {
                var button = item.GetComponentInChildren<UICenterOnClick>();
                var component = gameObject.GetComponentInChildren<UICenterOnChild>();

                StartCoroutine(OnClickAndDisable(component, button));
            }
        }
    }

    private void MoveTo(bool left)
    {
        int i = 0;
        List<Transform> childs = GetSlotsHolder().GetChildList();
        float closestDistance = float.MaxValue;
        int nextIndex = -1;

        Vector3[] corners =
            UnityUtils.GetComponentByName<UIScrollView>(gameObject, "Scroll View").panel.worldCorners;
        // Midpoint of the panel's bottom-left and top-right world corners; the child whose x is
        // nearest to it counts as the current one.
        Vector3 center = (corners[2] + corners[0]) * 0.5f;
        for (int index = 0; index < childs.Count; index++)
        {
            Transform child = childs[index];
            float d = Mathf.Abs(center.x - child.position.x);
            if (d < closestDistance)
            {
                closestDistance = d;
                nextIndex = index;
            }
            i++;
        }
        // Moves one item away and clamps to the list. Example: with 7 items and the nearest at
        // index 0, left stays at 0 and right picks 1.
        if (left)
            nextIndex -= 1;
        else
            nextIndex += 1;
        nextIndex = Mathf.Clamp(nextIndex, 0, childs.Count - 1);
        UICenterOnChild component = gameObject.GetComponentInChildren<UICenterOnChild>();
        UICenterOnClick button = childs[nextIndex].GetComponentInChildren<UICenterOnClick>();
        // If centring is already on, a click on the target's UICenterOnClick is enough; otherwise
        // it is switched on briefly.
        if (component.enabled)
        {
            button.SendMessage("OnClick");
        }
        else
        {
            StartCoroutine(OnClickAndDisable(component, button));
        }
    }

    private IEnumerator OnClickAndDisable(
        UICenterOnChild centerOnChild,
        UICenterOnClick centerOnClick)
    {
        // UICenterOnChild stays on for one second so the click can centre the item, then it is
        // switched off and the list scrolls freely again.
        centerOnChild.enabled = true;
        centerOnClick.SendMessage("OnClick");
        yield return new WaitForSeconds(1f);
        centerOnChild.enabled = false;
    }

    public void MoveLeft()
    {
        MoveTo(true);
    }

    public void MoveRight()
    {
        MoveTo(false);
    }

    protected override void Removing()
    {
        // Stops pending OnClickAndDisable coroutines so none of them runs on a removed popup.
        StopAllCoroutines();
        base.Removing();
    }
}
