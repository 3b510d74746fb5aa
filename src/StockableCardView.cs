/*
 * Card view that, on each Refresh, also refreshes a LocaleFiller on the same object with the
 * card's replacement values.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.UI;
using Calnorex.Commons.UI.Parts;

public class StockableCardView : CardView {

	public UIPartSelector uiSelector;

    /// <summary>
    /// The mode's enum name is the key uiSelector shows, and model is passed through unchanged.
    /// </summary>
    public void SetMode(StockableCardMode mode, IUIPartModel model) {
        uiSelector.Show(mode.ToString(), model);
    }

    public override void Refresh(){
		base.Refresh();
        RefreshLocalization(Card.GetLocReplaceObject());
	}

    protected void RefreshLocalization(Dictionary<string, object> replaceObjt) {
        var localeFiller = this.GetComponent<LocaleFiller>();
        // Without a LocaleFiller the refresh only logs a warning.
        if(localeFiller == null) {
            Debug.LogWarning("null locale filler");
            return;
        }

        localeFiller.Refresh(replaceObjt);
    }
}
