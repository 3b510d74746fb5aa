/*
 * One language flag toggle. Fill stores the language id and callback, sets the toggle's start
 * state and group, and shows the sprite "flag_" plus the language id. Select reports the language
 * only when the toggle is on.
 */
using UnityEngine;
using System;
using Calnorex.Commons.Utils.Unity;

public class LanguageFlagView : Actor {

	public Action<string> OnSelected;
	
	private UIToggle toggleIcon;

	protected string LangId {
		get;
		set;
	}

	protected override void Init() {
		base.Init();
	}


	public void Fill(string lang, bool selected, Action<string> onSelected){
		LangId = lang;
		
		OnSelected = onSelected;
		toggleIcon  = GetComponent<UIToggle>();
		toggleIcon.startsActive = selected;
		// Every flag shares toggle group 1, so checking one unchecks the others.
		toggleIcon.group = 1;
		UnityUtils.GetComponentByName<UISprite>(gameObject, "flag").spriteName = "flag_" + lang;
	}
	
	public void Select(){
		// Fill must run first, since it assigns toggleIcon and OnSelected.
		if(toggleIcon.value) {
			OnSelected(LangId);
		}
	}
}
