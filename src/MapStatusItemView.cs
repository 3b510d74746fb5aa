/*
 * Shows one MapStatusItem: it passes completed, total and missionType to the LocaleFiller and sets
 * the "bar/bar" sprite's fill to completed over total.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using System.Collections.Generic;

public class MapStatusItemView : Actor 
{ 
	public void SetData(MapStatusItem item) {		
		Dictionary<string, object> replaceObj = new Dictionary<string, object> ();
		replaceObj.Add("completed", item.completed);
		replaceObj.Add("total", item.total);
		replaceObj.Add("missionType", item.missionType);
		
		GetComponent<LocaleFiller>().Refresh(replaceObj);
		
		UISprite bar = UnityUtils.GetComponentByName<UISprite>(gameObject, "bar/bar");
		// A zero total gives an empty bar instead of dividing by zero; 3 completed of 4 gives a
		// fill of 0.75.
		bar.fillAmount = item.total > 0 ? (float)item.completed/(float)item.total : 0f;
	}
}
