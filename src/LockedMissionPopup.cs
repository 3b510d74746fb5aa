/*
 * Notice popup for a locked mission. It refreshes its localization at Init and, when continue is
 * pressed, invokes OnConfirm if a handler was set. OnContinue does not call Close itself.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Facades.Items;

using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Racks;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Native;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Popups;

public class LockedMissionPopup : GamePopup {
	
	/// <summary>
	/// Optional; OnContinue does nothing when it is null.
	/// </summary>
	public Action OnConfirm;
	
	public LockedMissionPopup(){
		LayerType 				= PopupLayerType.UI_2D;
		BlockScreen 			= true;
		CloseButtonEnabled 		= false;
	}
	
	protected override void Init() {
		base.Init();
		RefreshLocalization();		
	}
	
	public void OnContinue(){
		if(OnConfirm != null) OnConfirm();
	}	
}
