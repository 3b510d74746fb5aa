/*
 * Supplies a unit card's identity, stock, level and text replacement values, all read through the
 * item facade taken from the context. The building-aware constructor chains to the basic one,
 * which sets the facade, and then derives production quantity and time from the building's states
 * and rewards. With the basic constructor both values stay -1. GetLocReplaceObject builds a
 * throwaway Unit at the current level to read combat totals, then packs them with the production
 * values into a dictionary keyed by placeholder name.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Items;

public class UnitCardStockableDecorator
{
	private ViewDefinition viewDefinition;
	private UnitDefinition unitDefinition;
	private GameItemFacade itemFacade;
	private I18n i18n;

	/// <summary>
	/// These stay -1 unless the building constructor filled them.
	/// </summary>
	private int productionTimeSecs = -1;
	private int productionQuantity = -1;
	private ButtonType button;

	public UnitCardStockableDecorator(UnitDefinition unitDefinition, ViewDefinition viewDefinition, ButtonType button, int buildingId)
		: this(unitDefinition, viewDefinition, button)
	{
		// Runs after the chained constructor has set itemFacade, which both lookups need.
		this.productionQuantity = this.GetProductionRewardCount(unitDefinition.Code, buildingId);
		this.productionTimeSecs = this.GetProductionTime(unitDefinition.Code, buildingId);
	}

	public UnitCardStockableDecorator(UnitDefinition unitDefinition, ViewDefinition viewDefinition, ButtonType button)
	{
		this.viewDefinition = viewDefinition;
		this.unitDefinition = unitDefinition;
		this.button = button;
		this.itemFacade = Context.Instance.GetObject<GameItemFacade>("unitFacade");
		this.i18n = Context.Instance.GetObject<I18n>("i18n");
	}

	public string Id
	{
		get { return viewDefinition.Name; }
	}

	public string ViewPrefab
	{
		get { return "Cards/UnitCard"; }
	}

	public string IconName
	{
		get { return viewDefinition.IconName; }
	}

	public string IconAtlas
	{
		get { return viewDefinition.AtlasName; }
	}

	public int CurrentStock
	{
		get { return itemFacade.GetItemStockQuantityByCode(unitDefinition.Code); }
	}

	public bool CanImproveLevels
	{
		get { return itemFacade.GetUnitMaxLevel(unitDefinition.Code) > 1; }
	}

	public int CurrentLevel
	{
		get { return itemFacade.GetUnitLevel(unitDefinition.Code); }
	}

	public bool Locked { get; private set; }

	public Dictionary<string, object> GetLocReplaceObject()
	{
		Dictionary<string, object> result = new Dictionary<string, object>();

		// A temporary Unit at the current level, used only to read its computed totals.
		var unit = new Unit(unitDefinition, CurrentLevel, UnitTeam.None, null, CustomizationInfo.Empty(), null);
		float crit = unit.TotalCriticalChance;
		result.Add("itemName", viewDefinition.Name);
		result.Add("level", CurrentLevel);
		result.Add("health", unit.MaxHp);
		// Absolute values are used, so a min of -12 and a max of 20 show as "12-20".
		result.Add("damage", Mathf.Abs(unit.TotalMinDamage) + "-" + Mathf.Abs(unit.TotalMaxDamage));
		result.Add("damageReduction", unit.TotalDamageReduction);
		// A crit of zero or less shows as "-", while 5 shows as "5%".
		result.Add("critical", crit > 0 ? crit + "%" : "-");
		result.Add("attackType", unit.AttackType.ToString());
		result.Add("unitCount", CurrentStock.ToString());
		result.Add("trainQuantity", productionQuantity);
		result.Add("time", DateTimeHelper.RoundFloorFormat(productionTimeSecs, i18n));
		result.Add("buttonType", button.ToString());

		return result;
	}

	protected int GetProductionTime(int unitItemCode, int buildingId)
	{
		// The Producing state key joins the code and the current level with a dash, so code 1203
		// at level 2 gives "1203-2". The time therefore depends on the unit's level at
		// construction.
		return itemFacade.StateTransitionTimeByCode(buildingId, ItemStates.GetState("Producing", unitItemCode + "-" + CurrentLevel.ToString()));
	}

	protected int GetProductionRewardCount(int unitItemCode, int buildingId)
	{
		var key = ItemStates.GetState("Ready", unitItemCode.ToString());
		var building = itemFacade.GetItemDefinitionById(buildingId);
		// Looks up the building's reward for the "press" action in the unit's Ready state and
		// reads its quantity.
		var reward = itemFacade.GetRewardByCode(building, key, "press", unitItemCode) as QuantityTradeValue;
		return reward.Quantity;
	}
}
