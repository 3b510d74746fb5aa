/*
 * Report slot for a tower under attack: it turns on the "attackedTower" view, fills its "timer"
 * text with the time left until the report's time, and on a click switches the world to the map
 * and then closes.
 */
using System;

using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Locale;
using Calnorex.Game;
using Calnorex.Game.Models.Reports;


using System.Collections.Generic;
using Calnorex.Commons;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Models.Items;

public class AttackedTowerReportSlotView : AbstractReportSlotView
{
    private TowerUnderAttackReport report;

    protected override void SetupView()
    {
        GameObject viewGO = this.TurnOnView("attackedTower");
        this.SetupClickHandler(viewGO);
    }


    protected override Dictionary<string, object> GetReplaceObj()
    {
        
        
        // Keeps the slot's data as the report. The remaining seconds are measured against local
        // time, so they go negative once report.Time has passed.
        report = (TowerUnderAttackReport)Slot.Data;
        var replaceObj=new Dictionary<string,object>();

         // Set timer
        double remainingSeconds = (report.Time - DateTime.Now).TotalSeconds;
        var i18n = Context.Instance.GetObject<I18n>("i18n");
        replaceObj.Add("timer", DateTimeHelper.Format((float)remainingSeconds, i18n));

        return replaceObj;
    }

    protected override void OnButtonPressed()
    {

        
        WorldSwitcher ws = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
                
            
        ws.SwitchTo("Map", null);

        Close();
    }
}
