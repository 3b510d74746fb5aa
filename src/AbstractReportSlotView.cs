/*
 * Base view for one row in the report list. Init first runs the base setup, then SetupView, which
 * wires the close button to raise Discard with this view. Subclasses extend SetupView to switch on
 * their own layer and button. SetupTexts then stores the subclass's replacement values on the slot
 * and refreshes the texts. Slot must already be set through SetData when Init runs, because
 * SetupTexts writes to it.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Locale;
using Calnorex.Game.Facades.Reports;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Models.Rankings;
using Calnorex.Game.HUD;

using System;
using System.Collections.Generic;

public abstract class AbstractReportSlotView : GenericSlotView
{
	public ReportSlot Slot { get; set; }
	public Action Close { protected get; set; }
	public Action<AbstractReportSlotView> Discard;

	protected override void Init()
	{
		base.Init();
		this.SetupView();
		this.SetupTexts();
	}

	public override void SetData(IGenericSlot slot)
	{
		this.Slot = (ReportSlot)slot;
	}

	/// <summary>
	/// Finds the named child under this object, activates it and returns it, so a subclass can
	/// attach its click handler to that layer.
	/// </summary>
	protected virtual UnityEngine.GameObject TurnOnView(string name)
	{
		var defenseReportLayerGo = UnityUtils.GetGameObjectByName(this.gameObject, name);
		
		defenseReportLayerGo.SetActive(true);

		return defenseReportLayerGo;
	}

	protected virtual void SetupClickHandler(UnityEngine.GameObject go)
	{
		// The layer needs a child named "btn" with a UIButton, and its clicks go to the subclass's
		// OnButtonPressed.
		EventDelegate.Add(UnityUtils.GetComponentByName<UIButton>(go, "btn").onClick, this.OnButtonPressed);
	}
	
	#region private methods
	
	private void SetupTexts()
	{
		var replaceObj = this.GetReplaceObj();

		// The subclass's values are stored as they are, even when null, as LostTowerReportSlotView
		// returns, before RefreshTexts reads the slot.
		Slot.ReplaceObj = replaceObj;

		RefreshTexts(Slot);
	}

	protected virtual void SetupView()
	{
		var closeButton = UnityUtils.GetComponentByName<UIButton>(this.gameObject, "btnClose");
		EventDelegate.Add(closeButton.onClick, OnDiscard);
	}

	#endregion
	
	protected void OnDiscard()
	{
		// Does nothing when no handler is assigned; GameReportPopup assigns its own Discard.
		if (Discard != null) Discard(this);
	}
	
	protected abstract void OnButtonPressed();
	protected abstract Dictionary<string, object> GetReplaceObj();
}
