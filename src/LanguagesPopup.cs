/*
 * Language picker popup. Init reads the current language, creates a flag under "holder" for each
 * valid entry in GameI18n.LANGS, and marks the current one selected. Picking a different language
 * records it and closes after half a second. Close applies the recorded language to i18n only if
 * it differs from the one read at Init, so closing without a new pick leaves the language
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Game.Facades;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;

using Calnorex.Commons.Unity;
using Calnorex.Game.Locale;

public class LanguagesPopup : GamePopup {

	private string currentLanguage;
	private string selectedLanguage;


	private GameI18n i18n;
	private Transform flagHolders;
	
	public LanguagesPopup(){
		LayerType 				= PopupLayerType.UI_3D;
		BlockScreen 			= true;
		CloseOnBackgroundClick	= false;
		CloseButtonEnabled		= false;
	}

	protected override void Init() {
		base.Init();
		i18n = Context.Instance.GetObject<GameI18n>("i18n");
		currentLanguage = i18n.Language;
		selectedLanguage = currentLanguage;
		
		// flagHolders must be found before FillLanguagesFlags, which parents each new flag to it.
		flagHolders = UnityUtils.GetComponentByName<Transform>(gameObject, "holder");
		FillLanguagesFlags();
		RefreshLocalization();
	}
	
	
	private void FillLanguagesFlags(){
		foreach (string lang in GameI18n.LANGS) {
			bool isValid = GameI18n.IsValidLang(lang);
			if(isValid){
				CreateLanguageFlag(lang, lang == i18n.Language);
			}
		}
		// The grid is flagged for repositioning once, after every flag has been added.
		UnityUtils.GetComponentByName<UIGrid>(gameObject, "holder").repositionNow = true;
	}
	
	private void CreateLanguageFlag(string lang, bool selected) {
		GameObject actor = (GameObject)MonoBehaviour.Instantiate(AssetsManager.LoadPrefab<GameObject>("Popups/languageItem"));
		LanguageFlagView flagView = actor.GetComponent<LanguageFlagView>();
		flagView.Fill(lang, selected, OnLanguageSelected);
		actor.transform.parent 			= flagHolders;
		// Position and scale are reset after parenting, so each flag starts at the holder's origin
		// with unit scale and the grid does the placement.
		actor.transform.localPosition 	= Vector3.zero;
		actor.transform.localScale		= Vector3.one;
	}

	public void OnLanguageSelected(string language){
		// Choosing the language already active does nothing and keeps the popup open.
		if(currentLanguage != language) {
			Debug.Log("Languaje selected: "+language);
			
			selectedLanguage = language;
			
			// A second pick within the half second starts another WaitAndClose. The first one to
			// finish calls Close, which stops the rest and applies the latest pick.
			StartCoroutine("WaitAndClose");
		}
							
	}
	
	private IEnumerator WaitAndClose() {
		yield return new WaitForSeconds(0.5f);
		
		Close();
	}
	
	public override void Close() {
		// Stopping coroutines first keeps a pending WaitAndClose from calling Close a second time.
		StopAllCoroutines();
				
		if(currentLanguage != selectedLanguage) {
			i18n.Language = selectedLanguage;
		}
		
		base.Close();
	}
    
}
