/*
 * Drives one slot of the hero popup. The slot holds a HeroItemInfo, or none, which makes it empty.
 * On each RefreshState it switches its child containers, collider and icon on or off from that
 * info's flags. Create and SetInfo store the info; SetInfo also reactivates the object and
 * refreshes with updateInfo true, so the info updates itself first. Presses reach the owning
 * IHeroPopup only when the slot holds info and a popup was given.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

public class HeroPopupItem : Actor {
	
	public LocaleFiller 	LocaleFiller;
	public UISprite 		Icon;
	public Collider 		BtnMainCollider;	
	public GameObject 		BtnMainContainer;
	public GameObject 		BtnInfoContainer;
	public GameObject 		CostContainer;
	public GameObject   	EmptyColliderContainer;
	public GameObject 		EquippedContainer;
	public GameObject 		SelectedContainer;
	public GameObject   	NewRibbonContainer;
	public GameObject 		LockedContainer;
	public GameObject 		AvailableContainer;

	private IHeroPopup		popup;

	public override bool RequiresContext {
		get { return false; }
	}

	/// <summary>
	/// Takes the HeroPopupItem component from the loaded prefab and sets popup and info on it.
	/// itemInfo may be null, which gives an empty slot; CreateEmpty relies on this.
	/// </summary>
	public static new HeroPopupItem Create(IHeroPopup popup, HeroItemInfo itemInfo) {
		GameObject prefab 		= UnityUtils.LoadPrefab("Popups/Hero/HeroPopupItem");	
		HeroPopupItem actor 	= prefab.GetComponent<HeroPopupItem>();
		actor.popup             = popup;
		actor.ItemInfo          = itemInfo;
		return actor;
	}
	
	public static HeroPopupItem CreateEmpty(IHeroPopup popup) {
		return Create(popup, null);
	}
	
	public HeroItemInfo ItemInfo { get; private set; }
	
	private bool selected;
	public bool Selected {
		get { return selected; }
		set {
			selected = value;
			// The stored flag keeps its value even on an empty slot; only the highlight is
			// suppressed. RefreshState never touches SelectedContainer, so after SetInfo the
			// highlight stays as last set until Selected is assigned again.
			SelectedContainer.SetActive(!IsEmpty && selected);	
		}
	}

	public bool IsEmpty {
		get { return ItemInfo == null; }
	}
	
	protected override void Init() {
		base.Init();
		// Passes false so a freshly initialised slot does not ask its info to update; only SetInfo
		// does that.
		Selected = false;
		RefreshState(false);
	}
	
	public void Hide() {		
		// Clear goes through SetInfo(null), which activates the object, so the SetActive(false)
		// after it is what leaves the slot hidden.
		Clear();
		gameObject.SetActive(false);
	}
	
	public void Clear() {
		SetInfo(null);
	}
	
	public void SetInfo(HeroItemInfo itemInfo) {		
		ItemInfo = itemInfo;
		gameObject.SetActive(true);
		RefreshState(true);
	}
	
	public void RefreshState(bool updateInfo) {
		// Every later ItemInfo access is guarded by !IsEmpty through short-circuit &&. An empty
		// slot therefore sets every flag false except EmptyColliderContainer, which becomes its
		// only active part.
		if (!IsEmpty) { 			
			if (updateInfo) {
				ItemInfo.UpdateInfo();
			}
		} 
		
		NewRibbonContainer.SetActive(!IsEmpty && ItemInfo.New);
		
		LockedContainer.SetActive(!IsEmpty && ItemInfo.Locked);
		BtnMainCollider.enabled = !IsEmpty && ItemInfo.InteractionEnabled && ItemInfo.IsUser;
		BtnMainContainer.SetActive(!IsEmpty);
		BtnInfoContainer.SetActive(!IsEmpty && ItemInfo.InfoBtnVisible);
		EmptyColliderContainer.SetActive(IsEmpty);
		EquippedContainer.SetActive(!IsEmpty && ItemInfo.Equipped);
		Icon.gameObject.SetActive(!IsEmpty);

        // CostContainer and AvailableContainer may be left unassigned on the prefab and are then
        // skipped.
        if (CostContainer != null) {
            CostContainer.SetActive(!IsEmpty && ItemInfo.Costs != null);
        }
        
        if (AvailableContainer != null) {
            // Visible only for a free, unlocked, unequipped item with IsUser set. For example,
            // Costs null, Locked false, Equipped false and IsUser true make it visible; any cost
            // hides it.
            AvailableContainer.SetActive(!IsEmpty && ItemInfo.Costs == null && !ItemInfo.Locked && !ItemInfo.Equipped && ItemInfo.IsUser);
        }
		
		UpdateCost();
		
		if (!IsEmpty) {	
			NGUIUtils.ChangeSprite(Icon, ItemInfo.ViewDef.AtlasName, ItemInfo.ViewDef.IconName);
			UpdateLocalization();
		}
	}
	
	public void UpdateCost() {	
		// Cost parts update only when the item has costs and IsUser is set. UpdateCost can also be
		// called alone to refresh prices without reapplying the other flags.
		if (!IsEmpty && ItemInfo.Costs != null && ItemInfo.IsUser) {
			UIPartUtils.UpdateUIPartControllers(CostContainer, ItemInfo.Model);
		}
	}
	
	public void ItemPressed() {			
		if (!IsEmpty && popup != null) {			
			popup.ItemSelected(this);
		}
	}
	
	public void InfoPressed() {
		if (!IsEmpty && popup != null) {
			popup.ItemInfoSelected(this);
		}
	}
	
	private void UpdateLocalization() {
		// The replacement dictionary is empty, so LocaleFiller refreshes with no substitutions.
		Dictionary<string, object> replaceObj = new Dictionary<string, object>();
		LocaleFiller.Refresh(replaceObj);
	}

}
