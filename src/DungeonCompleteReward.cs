/*
 * Dungeon reward cinematic. It loads the room's background prefab into BackgroundContainer, then
 * picks one of three presentations from the reward code. Units, spells and equipment show as
 * "Unlock"; anything else shows as "Stock" with its quantity. All of this and the "In" animation
 * happen before base Init, so the localization keys added here are in place when base Init
 * refreshes the text.
 */
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Facades.Items;
using UnityEngine;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Arena.Definitions;

public class DungeonCompleteReward : InOutCinematic
{
	public Transform BackgroundContainer;
	public Transform UnitsContainer;
	public Transform UnitFxsContainer;
	public Transform MagatamasContainer; // container of all magatamas game object
	public Transform MagatamasFXContainer; // container of magatamas fx
	public Transform ItemsContainer;
	public UISprite ItemIcon;
	public Transform ItemGlowFxContainer;
	public Transform ItemFxsContainer;

	private GameItemFacade itemFacade;
	private ViewSettings viewSettings;

	private DungeonCompleteRewardInfo DungeonCompleteInfo { get { return info as DungeonCompleteRewardInfo; } }

	#region Actor

	protected override void Init()
	{
		// itemFacade must be fetched first, because the reward type checks below use it.
		itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

		CreateBackground();
		if (itemFacade.IsUnit(DungeonCompleteInfo.RewardCode))
		{
			AddLocalization("rewardType", "Unlock");
			ShowUnitReward();
		}
		else if (itemFacade.IsSpell(DungeonCompleteInfo.RewardCode) || itemFacade.IsEquipment(DungeonCompleteInfo.RewardCode))
		{
			AddLocalization("rewardType", "Unlock");
			ShowItemReward();
		}
		else
		{
			AddLocalization("rewardType", "Stock");
			AddLocalization("quantity", DungeonCompleteInfo.RewardInfo.quantity);
			ShowMagatamasReward();
		}
		MainAnimator.Play("In");

		base.Init();
	}

	#endregion Actor

	void CreateBackground()
	{
		GameObject backgroundGO = UnityUtils.LoadPrefab(DungeonCompleteInfo.UnitRoomDef.PrefabPath);
		backgroundGO.transform.AttachToParent(BackgroundContainer);
	}

	void ShowUnitReward()
	{
		UnitsContainer.gameObject.SetActive(true);
		CreateUnit();
		SelectUnitFX();
	}

	void ShowItemReward()
	{
		ItemsContainer.gameObject.SetActive(true);
		CreateItem();
		SelectItemFX();
	}

	void ShowMagatamasReward()
	{
		MagatamasContainer.gameObject.SetActive(true);
		MagatamasFXContainer.gameObject.SetActive(true);
	}

	void CreateUnit()
	{
		var itemViewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
		ActorViewController unitViewContoller = itemViewFactory.GetActorView(DungeonCompleteInfo.RewardView.GetFullPrefabPath(), DungeonCompleteInfo.RewardView.PortraitAnimator);
		// The unit goes under the UnitsContainer child named after the view in lower case, or
		// under the container itself if no such child exists; its position and rotation are then
		// zeroed.
		var parent = UnitsContainer.FindChild(DungeonCompleteInfo.RewardView.Name.ToLower());
		if (parent == null)
			parent = UnitsContainer;
		unitViewContoller.transform.AttachToParent(parent);
		unitViewContoller.gameObject.transform.localPosition = Vector3.zero;
		unitViewContoller.gameObject.transform.localRotation = Quaternion.identity;
		unitViewContoller.PlayAnimation("CardIntro");
	}

	void SelectUnitFX()
	{
		// Only the effect child whose name equals the reward's rarity category id stays active.
		string rarityCategory = itemFacade.GetRarityCategory(DungeonCompleteInfo.RewardCode).Id;
		ShowGOChild(UnitFxsContainer, rarityCategory);
	}

	void CreateItem()
	{
		// The item icon is taken from the reward's atlas name and icon name.
		NGUIUtils.ChangeSprite(ItemIcon, DungeonCompleteInfo.RewardInfo.atlasName, DungeonCompleteInfo.RewardInfo.iconName);
	}

	void SelectItemFX()
	{
		// The glow and the effects are both chosen by the view name in lower case.
		ShowGOChild(ItemGlowFxContainer, DungeonCompleteInfo.RewardView.Name.ToLower());
		ShowGOChild(ItemFxsContainer, DungeonCompleteInfo.RewardView.Name.ToLower());
	}

	/// <summary>
	/// Hides every child of target, then activates the one named childName; if no child matches,
	/// all stay hidden.
	/// </summary>
	void ShowGOChild(Transform target, string childName)
	{
		target.gameObject.SetChildrenActive(false);
		Transform child = target.transform.FindChild(childName);
		if (child != null)
			child.gameObject.SetActive(true);
	}

	protected override void RefreshLocalization()
	{
		// The reward name is added just before the base refresh, so it is present whenever the
		// text is filled.
		AddLocalization("rewardName", DungeonCompleteInfo.RewardView.Name);

		base.RefreshLocalization();
	}
}
