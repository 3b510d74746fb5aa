/*
 * Shows one reward of a shop pack by passing its quantity and name to the object's LocaleFiller
 * and, when an icon sprite is assigned, switching it to the item's atlas and icon.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.View;

public class ShopItemController : MonoBehaviour
{
	public UISprite icon;
	public ItemInfo itemInfo;
	public GameObject IdleFX;
    public GameObject CollectFx;


	public void Init(ItemInfo itemInfo)
	{
		RefreshInfo(itemInfo);
	}

	public void RefreshInfo(ItemInfo itemInfo)
	{
		var localeFiller = gameObject.GetComponent<LocaleFiller>();
		var replacements = new Dictionary<string, object>();
		replacements["quantity"] = itemInfo.quantity;
	    replacements["name"] = itemInfo.name;
		// The icon is optional; without it only the text is refreshed.
		if (icon != null)
		{
			NGUIUtils.ChangeSprite(icon, itemInfo.atlasName, itemInfo.iconName);
		}
		localeFiller.Refresh(replacements);
	}
}
