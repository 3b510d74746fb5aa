/*
 * Rate prompt with three buttons. Like opens the rate URL, records the Liked state and closes.
 * Suggest records Liked as well, closes and then opens a FormPopup. Later only closes and leaves
 * the counter unchanged. The popup manager and counter facade are resolved in Init.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Game.Models.Popups;

using UnityEngine;


public class RatePopup : GamePopup
{
	private PopupManager popupManager;
	private CounterFacade counterFacade;

	public RatePopup()
	{
        this.BlockScreen = true;
		this.LayerType = PopupLayerType.UI_2D;
        this.CloseOnBackgroundClick = false;
		this.CloseButtonEnabled = false;
    }

	public void OnClickLikeButton()
	{
		OnRate();
	}

	public void OnClickSuggestButton()
	{
		OnSuggest();
	}

	public void OnClickLatterButton()
	{
		OnLater();
	}

	#region private methods
	protected override void Init()
	{
		base.Init();

		this.popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		this.counterFacade = Context.Instance.GetObject<CounterFacade>("counterFacade");
	}
	
	private void OnRate()
	{
		HttpUtil.OpenUrl(ProfileSettings.RateUrl);		
		
		// The counter stores the enum state as an int.
		this.counterFacade.SetCounter(CounterTypes.RATE_LIKE, (int)RateApplicationStates.Liked);
		
		this.Close();
	}

	private void OnSuggest()
	{
		this.counterFacade.SetCounter(CounterTypes.RATE_LIKE, (int)RateApplicationStates.Liked);
		
		this.Close();
		
		// Created and shown after this popup has closed, with null as the second Create argument.
		var seedFormPopup = this.popupManager.Create<FormPopup>("FormPopup", null);
		this.popupManager.Show(seedFormPopup);
	}

	private void OnLater()
	{
		// The rate counter is left unchanged.
		this.Close();
	}
	#endregion
}
