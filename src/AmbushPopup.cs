/*
 * Shows a timed ambush offer. SetupData stores the cost and countdown and fills the Amount and
 * Timer replacements. Updating counts the time down every frame and refreshes the text, and the
 * popup closes itself once time reaches zero. Selecting the ambush closes the popup and then
 * invokes OnAmbush. SetupData must run before the first Updating, since Updating uses its i18n and
 * dictionary.
 */
using System;
using System.Collections.Generic;

using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;

using Calnorex.Game.Facades.Users;
using Calnorex.Game.Facades.Combat;

using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.View;

using UnityEngine;
using Calnorex.Commons.Popups;

public class AmbushPopup : GamePopup
{
    private const string AMOUNT = "Amount";
    private const string TIMER = "Timer";

    public Action OnAmbush;

    private ItemInfo cost;
    private double remainingTime;
    private I18n i18n;
    private Dictionary<string, object> replaceObj;

    public AmbushPopup()
    {
        CloseButtonEnabled = false;
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
    }

    public void SetupData(ItemInfo cost, double remainingTime)
    {
        this.i18n = Context.Instance.GetObject<I18n>("i18n");

        this.remainingTime = remainingTime;
        this.cost = cost;

        this.replaceObj = new Dictionary<string, object>();
        this.replaceObj.Add(AMOUNT, cost.quantity);
        this.replaceObj.Add(TIMER, GetRemainingTime());
    }

    private string GetRemainingTime()
    {
        return DateTimeHelper.Format((float)remainingTime, i18n);
    }

    protected override void Updating()
    {
        base.Updating();

        if (remainingTime > 0)
        {
            // Time.deltaTime is in seconds, so remainingTime is in seconds too; a value of 10 runs
            // out after about 10 seconds of frames.
            remainingTime -= Time.deltaTime;
            replaceObj[TIMER] = GetRemainingTime();
            RefreshLocalization(replaceObj);
        }
        else
        {
            Close();
        }
    }

    public void OnSelectAmbush()
    {
        Close();

        this.OnAmbush();
    }
}
