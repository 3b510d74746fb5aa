/*
 * Shows one inventory entry. SetView fills the localized name and quantity and sets the icon
 * sprite. ShowTooltip displays the tooltip until either two seconds pass or a finger touches the
 * screen. Two coroutines race to hide it, and whichever finishes first stops every coroutine on
 * this component, including the other one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Game.Facades;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Injection;

public class InventoryItemView : Actor
{

	public GameObject TooltipGO;

	public UISprite iconSprite;

	private Dictionary<string, object> replaceObj;
	private bool showingTooltip;
	
	protected InputFacade inputFacade;

	protected override void Init() {
		showingTooltip = false;
		SetTooltipVisible(showingTooltip);
		// inputFacade is looked up here, so Init must run before WaitInputAndHideTooltip reads it.
		inputFacade	= Context.Instance.GetObject<InputFacade>("inputFacade");	
	}
	
	public void SetView(ViewDefinition viewDef, int stockQuantity){
		replaceObj = new Dictionary<string, object>();
		replaceObj["itemName"] = viewDef.Name;
		replaceObj["quantity"]  = stockQuantity.ToString();
		GetComponent<LocaleFiller>().Refresh(replaceObj);	

		NGUIUtils.ChangeSprite(iconSprite, viewDef.AtlasName, viewDef.IconName);
	}

	public void ShowTooltip(){
		// The flag stops a second pair of hide coroutines from starting while the tooltip is
		// already up.
		if(!showingTooltip) {
			showingTooltip = true;
			SetTooltipVisible(showingTooltip);
			StartCoroutine(WaitAndHideTooltip(2f));
			StartCoroutine(WaitInputAndHideTooltip());
		}
	}


	private IEnumerator WaitAndHideTooltip(float time){
		yield return new WaitForSeconds(time);
		showingTooltip = false;
		SetTooltipVisible(showingTooltip);
		
		//Hack to stop all coroutines
		StopAllCoroutines();
		yield break;	
	}
	
	
	private IEnumerator WaitInputAndHideTooltip(){
		// Polling starts after a 0.1 second delay, then checks once per frame until at least one
		// finger is counted.
		yield return new WaitForSeconds(0.1f);
		while(inputFacade.TotalFingersCount <= 0) {
			yield return null;
		}
		
		showingTooltip = false;
		SetTooltipVisible(showingTooltip);
		//Hack to stop all coroutines
		StopAllCoroutines();
		
		yield break;	
	}
	
	private void SetTooltipVisible(bool visible){
		TooltipGO.SetActive(visible);
	}
	
}
