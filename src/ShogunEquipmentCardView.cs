/*
 * Renders one equipment card in the shogun equipment list and compares its stats with the item the
 * owning popup has equipped. Refresh sets the icon, category, back sprite and cost icons.
 * RefreshStateInfo then chooses which of the unlock, buy, equip, equipped and coming-soon
 * containers are active, and pushes the comparison values and localization. Stat comparisons
 * produce hex colors from the three inspector colors. The buy and equip buttons route to the
 * inherited Apply, and preview routes to the OnPreview callback.
 */
using UnityEngine;
using Calnorex.Commons.Utils.View;

public class ShogunEquipmentCardView : GameCardView
{
	// Constants -----------------------------------------------------------------------------------------------------//
	
	private const string NORMAL_BACK = "shogunBlueBackXL";
	private const string LEGENDARY_BACK = "shogunBlueBackXLLegendary";

	// Inspector Fields ----------------------------------------------------------------------------------------------//
	
	public UISprite Icon;
	public GameObject LevelUnlockContainer;
	public GameObject BuyBtnContainer;
	public GameObject EquipBtnContainer;
	
	public UISprite UnlockCostIcon;
	public UISprite BuyCostIcon;
	public GameObject EquippedContainer;
	public GameObject ComingSoonLockContainer;
	
	public GameObject CategoryContainer;
	public UISprite CategoryIcon;
	public UISprite Back;

	public UnityEngine.Color StatEqual = UnityEngine.Color.white;
	public UnityEngine.Color StatBetter = UnityEngine.Color.green;
	public UnityEngine.Color StatWorse = UnityEngine.Color.red;

	public System.Action<ShogunEquipmentCard> OnPreview;

	// MonoBehaviour -------------------------------------------------------------------------------------------------//

	public ShogunEquipmentCardView ()
	{
		this.EnableAlphaFade = false;
	}

	// Public Properties ---------------------------------------------------------------------------------------------//
	
	public ShogunEquipmentCard EquipmentCard { get { return (ShogunEquipmentCard) this.Card; } }
	private ShogunPopupEquipment Popup { get { return this.EquipmentCard.Popup; } }
	private bool Equipped { get { return this.EquipmentCard.Equipped; } }
	/// <summary>
	/// An equipped item counts as in stock even when the card's own InStock flag is false.
	/// </summary>
	private bool InStock  { get { return this.Equipped || this.EquipmentCard.InStock; } }


	// Public Methods ------------------------------------------------------------------------------------------------//

	public override void Refresh() 
	{
		base.Refresh();
		
		NGUIUtils.ChangeSprite(Icon, EquipmentCard.IconAtlas, EquipmentCard.IconName);
		this.CategoryContainer.SetActive(EquipmentCard.Category != null);
		// The category icon sprite name is the category value with "Icon" appended.
		if (EquipmentCard.Category != null)
		{
			this.CategoryIcon.spriteName = this.EquipmentCard.Category + "Icon";
		}

		this.Back.spriteName = EquipmentCard.Legendary ? LEGENDARY_BACK : NORMAL_BACK;
		
		// Both cost icons share the same cost info. When CostInfo is null they keep whatever
		// sprite they already had.
		if (EquipmentCard.CostInfo != null)
		{
			this.UpdateCostIcon(this.UnlockCostIcon, EquipmentCard.CostInfo);
			this.UpdateCostIcon(this.BuyCostIcon, EquipmentCard.CostInfo);
		}
		
		this.RefreshStateInfo();
	}

	public void RefreshStateInfo()
	{
		// With the item not in stock, not coming-soon and having an unlock level, only the
		// level-unlock container shows. Without an unlock level, only the buy button shows. In
		// stock but not equipped shows the equip button. Equipped shows only the equipped marker.
		this.LevelUnlockContainer.SetActive(!this.InStock && EquipmentCard.UnlockLevel.HasValue && !EquipmentCard.ComingSoonLocked);
		this.BuyBtnContainer.SetActive(!this.InStock && !EquipmentCard.UnlockLevel.HasValue && !EquipmentCard.ComingSoonLocked);
		this.EquipBtnContainer.SetActive(this.InStock && !this.Equipped);
		this.EquippedContainer.SetActive(this.Equipped);
		this.ComingSoonLockContainer.SetActive(EquipmentCard.ComingSoonLocked && !this.Equipped);
		
		this.RefreshComparisonValues();
		this.RefreshLocalization();
	}

	private void UpdateCostIcon(UISprite icon, Calnorex.Commons.Facades.Items.ItemInfo costInfo)
	{
		// An empty atlas name leaves the sprite's current atlas in place and swaps only the sprite
		// name.
		if (!string.IsNullOrEmpty(costInfo.atlasName))
		{
			icon.atlas = NGUIUtils.FindAtlas(costInfo.atlasName);
		}
		icon.spriteName = costInfo.iconName;
		
		// Resizes the sprite to its native pixel size after the sprite change.
		icon.MakePixelPerfect();
	}

	private void RefreshComparisonValues()
	{
		// Compares this item's stats at level index 1 with the stats of the popup's currently
		// equipped item.
		var equippedStats = this.Popup.EquippedItem.LevelStatsDefinition;

		var equippedAttack = equippedStats.GetAttackDefinition("base");
		var itemStats = this.EquipmentCard.EquipmentDef.Levels[1];
		var itemAttack = itemStats.GetAttackDefinition("base");

		// A missing base attack counts as 0 for the color and shows a placeholder instead of a
		// number. For example, an item average of 15 against an equipped 10 gives the StatBetter
		// color.
		SetReplaceValue("damageColor"			, this.GetColorComparison((itemAttack != null)   ? itemAttack	 .GetAverageDamage()	  : 0		, (equippedAttack != null) ? equippedAttack.GetAverageDamage() : 0 ));
		SetReplaceValue("minDamage"				, (itemAttack != null)							 ? ""+itemAttack .GetMinDamage()	  :		"-"		 );
		SetReplaceValue("maxDamage"				, (itemAttack != null)							 ? ""+itemAttack .GetMaxDamage()	  :  string.Empty );
		
		SetReplaceValue("criticalColor"			, this.GetColorComparison((itemAttack != null)   ? itemAttack	 .CriticalChance		  : 0		, (equippedAttack != null) ? equippedAttack.CriticalChance 	       : 0 ));
		SetReplaceValue("critical"				, (itemAttack != null)							 ? ""+itemAttack .CriticalChance	  :      "--"		 );
		
		SetReplaceValue("healthColor"			, this.GetColorComparison(itemStats			.Hp, equippedStats		.Hp));
		// A health of 0 is shown as "--" rather than a number.
		SetReplaceValue("health"				, (itemStats.Hp != 0)							 ? ""+itemStats	 .Hp				  :      "--"		 );
		
		SetReplaceValue("physicalDefenseColor"	, this.GetColorComparison(itemStats	.Resistances.Physical, equippedStats.Resistances.Physical));
		// Immune resistances show the {#immune} token instead of a value.
		SetReplaceValue("physicalDefense"		, (itemStats.Resistances.Physical.IsImmune == false) ? ""+itemStats.Resistances.Physical.Value : "{#immune}");
		
		SetReplaceValue("magicalDefenseColor"	, this.GetColorComparison(itemStats	.Resistances.Magic, equippedStats.Resistances.Magic));
		SetReplaceValue("magicalDefense"		, (itemStats.Resistances.Magic.IsImmune == false   ) ? ""+itemStats.Resistances.Magic   .Value : "{#immune}");
	}

	private string GetColorComparison(Calnorex.Game.Models.Units.Definitions.Resistance stat, Calnorex.Game.Models.Units.Definitions.Resistance equippedStat)
	{
		// Immunity maps to int.MaxValue, so it beats any finite value. An immune item against an
		// equipped 10 yields StatBetter, and two immune values compare equal.
		return this.GetColorComparison(!stat.IsImmune ? stat.Value : int.MaxValue, !equippedStat.IsImmune ? equippedStat.Value : int.MaxValue);
	}
	
	private string GetColorComparison(int stat, int equippedStat)
	{
		return this.GetColorComparison((float)stat, (float)equippedStat);
	}

	private string GetColorComparison(float stat, float equippedStat)
	{
		// Higher is always better here: 12 against 8 gives StatBetter, 8 against 12 gives
		// StatWorse, and 8 against 8 gives StatEqual.
		var color = ( stat != equippedStat ) ? ((stat > equippedStat) ? this.StatBetter : this.StatWorse )
		                                     :	this.StatEqual;

		return ColorUtils.ColorToHex(color);
	}
	
	// Events --------------------------------------------------------------------------------------------------------//
	
	public void BuyPressed()
	{
		// Buy and equip both go through the same inherited Apply call.
		this.Apply();
	}
	
	public void EquipPressed() 
	{
		this.Apply();
	}
	
	public void PreviewPressed() 
	{
		if (OnPreview != null)
		{
			// Passes the card model, not this view, to the listener.
			OnPreview(this.EquipmentCard);
		}
	}
}
