/*
 * One selectable pack button in the shop: it shows the pack name and lock marker, and when pressed
 * it moves the single shared selection to itself and reports the pack to its listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Socials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Socials;
using Calnorex.Game.Models.Shops;
using Calnorex.Game.Facades.Shops;

public class ShopPackController : MonoBehaviour
{
	private ShopPack pack;
	public Action<ShopPack> OnPackSelected;
	public GameObject selected;
	public GameObject locked;

	/// <summary>
	/// Shared by all controllers so only one pack is highlighted at a time; the weak reference does
	/// not keep the controller reachable for garbage collection.
	/// </summary>
	private static WeakReference selectedPackRef = new WeakReference(null);
	public static ShopPackController SelectedPack
	{
		get
		{
			return (ShopPackController)selectedPackRef.Target;
		}
		set
		{
		    selectedPackRef.Target = value;
		}
	}

	public void Init(ShopPack pack)
	{
		this.pack = pack;
		if (locked != null)
			locked.SetActive(pack.Locked);
		RefreshInfo();
	}

	private void RefreshInfo()
	{
		var replacements = new Dictionary<string, object>();
		var localeFiller = GetComponent<LocaleFiller>();
		replacements["name"] = pack.Name;
		localeFiller.Refresh(replacements);
	}

	protected bool Select
	{
		get
		{
			return selected != null && selected.activeSelf;
		}
		set
		{
			if (selected != null) selected.SetActive(value);
		}
	}

	public void OnPackPressed()
	{
		// The previous selection is cleared before this one is set, so pressing the same pack
		// again keeps it highlighted.
		if (SelectedPack != null) SelectedPack.Select = false;
		SelectedPack = this;
		SelectedPack.Select = true;
		if (OnPackSelected != null)
		{
			OnPackSelected(pack);
		}
	}
}
