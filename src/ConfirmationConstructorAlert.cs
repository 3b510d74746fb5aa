/*
 * Two-button confirmation that shows the icon and name of the item whose code is passed to
 * SetData. It hands the callbacks and the item code to the base confirmation setup.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Game.Facades.Commands;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Views.Definitions;

public class ConfirmationConstructorAlert : GenericConfirmationPopup
{
    private ViewDefinition viewDefinition;
	private UITexture charTexture;
	
	/// <summary>
	/// Must run before Init, because Init reads the name from viewDefinition.
	/// </summary>
	public void SetData(Action<int> okAction, Action<int> cancelAction, int itemCode) {
		SetData(ConfirmationLayout.TwoButtons, okAction, cancelAction, itemCode);
        
        ViewDefinition viewDef = Context.Instance.GetObject<GameItemFacade>("itemFacade").GetViewDefinition(itemCode);
        
        UISprite uiSprite = UnityUtils.GetComponentByName<UISprite>(gameObject, "charSize/char");
        uiSprite.spriteName = viewDef.IconName;
        
        viewDefinition = viewDef;
	}

	protected override void Init() {
        // Set before base.Init so the replace value is already in place when the base
        // initialization runs.
        SetReplaceValue("Builder", viewDefinition.Name);
		
		base.Init();
	}
}
