/*
 * Error-layer popup that shows a message chosen by MessageId. It blocks the screen, has no close
 * button, ignores background clicks and sets showLoadingEnable to false. At Init it sets
 * HidesHUDEnabled, puts MessageId into the "messageId" replacement value and refreshes the
 * localization.
 */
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
using Calnorex.Game.Popups;
using Calnorex.Commons.Popups;

public class MessagePopup : GamePopup {
	
	[HideInInspector]
	public string MessageId;
		
	public MessagePopup(){
		LayerType 				= PopupLayerType.Error;
		CloseButtonEnabled 		= false;
		BlockScreen 			= true;
		CloseOnBackgroundClick	= false;
		showLoadingEnable		= false;
	}
	
	protected override void Init() {
		base.Init();
		HidesHUDEnabled = true;
		SetReplaceValue("messageId", MessageId);
		RefreshLocalization();		
	}
}
