/*
 * A mission controller whose territory-locked interaction yields a tooltip task built from a fixed
 * message id and type. Its state restoration ignores the snapshot and variation, and entering only
 * defers to the base.
 */
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Interaction;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Maps;

public class MainMissionController : MissionController {
    public MainMissionController() 
    : base() {
    }

    #region Public methods
    public override void SetState(MapSnapshot snapshot, MapVariation mapVariation) {
    }

    public override void OnEnter() {
        base.OnEnter();
    }

    public override ITask GetTerritoryLockedTask(IInteractive interactive) {
        var extraInfo = new Dictionary<string, object>();
        extraInfo.Add("messageId", "Fortress");
        extraInfo.Add("type", "Map");

        // The tooltip anchors to this object's transform, offset ten units along world forward.
        return new GameMapTooltipTask(gameObject.transform, Vector3.forward * 10f, interactive, "Popups/UpcomingFeatureTooltip", extraInfo);
    }
    #endregion
}
