/*
 * Popup that explains a locked set of features named by Features. Init loads the texture
 * "Textures/Promos/" plus Features plus ".jpg", and adds a LocaleFiller for group
 * "UI.Popup.LockedFeatures" with Features as a replacement value. After the popup is shown, each
 * of the four bullet rows is hidden when its label text is empty, so the bullet count follows the
 * localized content.
 */
using UnityEngine;

using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;


public class LockedFeaturesPopup : FortressPopup {
	
	/// <summary>
	/// Must be set before Init, since both the texture path and the locale replacement use it.
	/// </summary>
	public string Features;
	
	public UITexture image;
	public UILabel bullet1Txt;
	public UILabel bullet2Txt;
	public UILabel bullet3Txt;
	public UILabel bullet4Txt;
	
	public LockedFeaturesPopup(){
		LayerType 				= PopupLayerType.UI_2D;
		BlockScreen 			= true;
		CloseOnBackgroundClick	= false;
		CloseButtonEnabled		= true;
	}
	
	protected override void Init() {
		base.Init();
		ConfigurePromoImage();
		ConfigureLocaleFiller();
	}
	
	protected override void AfterShow() {
		base.AfterShow();
		// Bullets are checked here rather than in Init, after the localization refresh has already
		// run.
		SetupBullets();
	}
	
	private void ConfigurePromoImage(){
		image.mainTexture = AssetsManager.Load2<Texture>("Textures/Promos/"+Features+".jpg");
	}
	
	private void ConfigureLocaleFiller(){
		LocaleFiller locFiller = gameObject.AddComponent<LocaleFiller>();
		locFiller.localeGroupId = "UI.Popup.LockedFeatures";
		SetReplaceValue("Features", Features);
		RefreshLocalization();
	}
	
	private void SetupBullets(){
		// The label's parent is toggled, so the whole row disappears, not just the text.
		bullet1Txt.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(bullet1Txt.text));
		bullet2Txt.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(bullet2Txt.text));
		bullet3Txt.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(bullet3Txt.text));
		bullet4Txt.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(bullet4Txt.text));
	}
	
	public void OnPress(){
		Close();
	}
}
