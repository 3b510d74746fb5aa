/*
 * One reward-tier row. It activates a numbered slot for each reward item, showing its icon and
 * quantity. It then writes the position as a single number or a range and refreshes the localized
 * texts.
 */
using Calnorex.Commons.Locale;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.Unity;

using System.Collections.Generic;
using System.Linq;

public class RankingRewardSlotView : Actor
{
	private Dictionary<string, object> replaceObj;

	public override bool RequiresContext
	{
		get{return false;}
	}
	
	public void SetupData(KeyValuePair<int, IEnumerable<ItemInfo>> rewards, int lastPositionLimit)
	{
		replaceObj = new Dictionary<string, object>();
		// Slots are numbered from 1 in the order the items enumerate, so the prefab needs "slotN"
		// children for each item.
		int idx = 1;	
		foreach (var itemInfo in rewards.Value)
		{
			this.SetupReward(idx, itemInfo);	
			idx++;
		}
		
		var rankingPosition = rewards.Key;

		// A tier starting at 4 with a next limit of 10 shows "4-9"; with a next limit of 5 it
		// shows just 4.
		if ((lastPositionLimit - 1) == rankingPosition)
			this.replaceObj.Add("position", rankingPosition);
		else
			this.replaceObj.Add("position", string.Concat(rankingPosition, "-", lastPositionLimit - 1));

		GetComponent<LocaleFiller>().Refresh(replaceObj);
	}

	#region private methods

	private void SetupReward(int idx, ItemInfo itemInfo)
	{		
		var isActiveGO = UnityUtils.GetGameObjectByName(this.gameObject, $"slot{idx}"); 
		isActiveGO.SetActive(true);
			
		var itemIcon = UnityUtils.GetComponentByName<UISprite>(this.gameObject, $"slot{idx}/iconHolder/icon");
		itemIcon.spriteName = itemInfo.iconName;
		itemIcon.MakePixelPerfect();
		
		// replaceObj is recreated at the start of SetupData, so each call adds its keys to an
		// empty dictionary.
		this.replaceObj.Add($"reward{idx}", itemInfo.quantity);
	}

	#endregion
}
