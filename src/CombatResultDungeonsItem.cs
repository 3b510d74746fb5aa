/*
 * Displays one dungeon reward, meaning its reward view and localized quantity and item name,
 * applied on Init and again whenever SetInfo is called after initialization.
 */
using System.Collections.Generic;

using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Stocks;

public class CombatResultDungeonsItem : Actor
{
	public RewardViewController RewardView;
	public LocaleFiller LocaleFiller;

	private ItemInfo rewardInfo;

	public CombatResultDungeonsItem()
		: base()
	{
	}

	protected override void Init()
	{
		base.Init();

		UpdateInfo();
	}

	public void SetInfo(ItemInfo rewardInfo)
	{
		this.rewardInfo = rewardInfo;
		// Before initialization the info is only stored, and Init applies it.
		if (Initialized)
		{
			UpdateInfo();
		}
	}

	private void UpdateInfo()
	{
		RewardView.SetInfo(rewardInfo);
		UpdateLocalization();
	}

	private void UpdateLocalization()
	{
		Dictionary<string, object> count = new Dictionary<string, object>();
		// With null info the filler is refreshed with an empty dictionary.
		if (rewardInfo != null)
		{
			count.Add("quantity", rewardInfo.quantity);
			count.Add("itemName", rewardInfo.name);
		}
		LocaleFiller.Refresh(count);
	}
}
