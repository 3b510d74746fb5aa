/*
 * Gives the game's UI one entry point for unit data and unit actions. Read-only queries such as
 * level, quantity, unlock state, equipment and army power go straight to the unit and army
 * services. Definitions, tags, link referrers and buy methods are read from the settings held by
 * SettingsModel.Instance. Changes go through the command service: equipping, buying and stocking,
 * with buy checks and missing-requirement notices routed through the command facade and successful
 * purchases reported to the tracking service. Two static helpers build the variable map that
 * resolves names per level and team.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Grids;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Services.Armies;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Units;
using Calnorex.Game.Settings.Ships;
using Calnorex.Game.Settings.Units;
using System.Collections.Generic;
using System.Linq;

namespace Calnorex.Game.Facades.Units
{
	public class UnitFacade : BaseFacade
	{

		/******************************
		/        CONSTANTS
		/*****************************/

		public const string TAG_INFANTRY = "troop";
		public const string TAG_SIEGE = "warMachinery";
		public const string TAG_DRAGON = "dragon";
		public const string TAG_SUMMON = "summon";
		public const string TAG_HERO = "hero";
		public const string TAG_SHIP = "ship";
		public const string TAG_SPELL = "spell";

		/// <summary>
		/// Each member matches one TAG_ constant above; GetUnitType maps a tag to its member in the
		/// order the members are declared.
		/// </summary>
		public enum UnitType
		{
			Infantry,
			Siege,
			Dragon,
			Summon,
			Hero,
			Ship,
			Spell
		}


		/******************************
		/        SERVICES
		/*****************************/
		private IUnitService UnitService { get; set; }

		/// <summary>
		/// Like the other service and facade properties, this is never assigned in this class, so
		/// it must be set before any method that uses it runs.
		/// </summary>
		private IArmyService ArmyService { get; set; }

		private IGameCommandService CommandService { get; set; }

		private GameItemFacade ItemFacade { get; set; }

		private GameGridFacade GridFacade { get; set; }

		private GameCommandFacade CommandFacade { get; set; }

		private ITrackingService TrackingService { get; set; }


		/******************************
		/        METHODS
		/*****************************/

		public bool IsHero(int code)
		{
			return UnitService.IsHero(code);
		}

		public bool IsShip(int code)
		{
			return UnitService.IsShip(code);
		}

		public int GetUnitQuantity(int code)
		{
			return UnitService.GetQuantity(code);
		}

		public int GetUnitLevel(int code)
		{
			return UnitService.GetLevel(code);
		}

		/// <summary>
		/// Scans the combat view definition's level entries in the order the Levels dictionary
		/// yields them and returns the first non-null ViewLevel; -1 means no entry sets one.
		/// </summary>
		public int GetUnitViewLevel(int code)
		{
			var settings = SettingsModel.Instance.GetSettings<CombatViewSettings>();
			var viewDefinition = settings.GetUnitViewDefinition(code);
			foreach (var lvlifDef in viewDefinition.Levels.Values)
			{
				if (lvlifDef.ViewLevel != null)
				{
					return lvlifDef.ViewLevel.Value;
				}
			}

			return -1;
		}

		public bool HasLeveler(int code)
		{
			return UnitService.HasLeveler(code);
		}

		/// <summary>
		/// True when at least one item refers to counterCode through a "leveler" link; the code is
		/// looked up as its decimal string, so 305 is matched as "305".
		/// </summary>
		public bool IsLeveler(int counterCode)
		{
			bool isLeveler = false;
			
			var linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
			var referrers = linkSettings.GetReferrers("leveler", counterCode.ToString());
			if(referrers != null && referrers.Count > 0) {
				isLeveler = true;
			}

			return isLeveler;
		}

		/// <summary>
		/// Returns the first item that names levelerCode as its "leveler" link, or 0 when none
		/// does; when several refer to it, only referrers[0] counts.
		/// </summary>
		public int GetUnitByLeveler(int levelerCode)
		{
			
			var linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
			var referrers = linkSettings.GetReferrers("leveler", levelerCode.ToString());
			if(referrers != null && referrers.Count > 0) {
				return referrers[0];
			}

			return 0;
		}

		public int GetMaxLevel(int code)
		{
			return UnitService.GetMaxLevel(code);
		}

		/// <summary>
		/// Adds one to the current level without checking GetMaxLevel; call HasNextLevel first when
		/// the cap matters.
		/// </summary>
		public int GetNextUnitLevel(int code)
		{
			return GetUnitLevel(code) + 1;
		}

		/// <summary>
		/// Strict comparison: level 4 with max 5 gives true, while level 5 with max 5 gives false.
		/// </summary>
		public bool HasNextLevel(int code)
		{
			int level = GetUnitLevel(code);
			int max = GetMaxLevel(code);
			return (level < max);
		}

		public bool IsUnitUnlocked(int code)
		{
			return UnitService.IsUnitUnlocked(code);
		}

		public int GetEquipmentCapacity(int code)
		{
			return UnitService.GetEquipmentCapacity(code);
		}

		public IEnumerable<int> GetEquippedItems(int code)
		{
			return UnitService.GetEquippedItems(code);
		}

		public OperationResult SetEquippedItems(int code, IEnumerable<int> equipments)
		{
			return CommandService.SetUnitEquipments(code, equipments);
		}

		public UnitDefinition GetUnitDefinition(int code)
		{
			UnitSettings settings = SettingsModel.Instance.GetSettings<UnitSettings>();
			return settings.GetUnitDefinition(code);
		}

		public SpellDefinition GetSpellDefinition(int code)
		{
			UnitSettings settings = SettingsModel.Instance.GetSettings<UnitSettings>();
			return settings.GetSpellDefinition(code);
		}

		public ShipViewDefinition GetShipDefinition(int code)
		{
			ShipViewSettings settings = SettingsModel.Instance.GetSettings<ShipViewSettings>();
			return settings.GeShipViewDefinition(code);
		}

		/// <summary>
		/// Lazy query: GetUnitType runs per code only when the result is enumerated, and codes with
		/// no matching tag yield null, which never equals type, so they are dropped.
		/// </summary>
		public IEnumerable<int> FilterUnitCodes(IEnumerable<int> unitCodes, UnitType type)
		{
			return from code in unitCodes
				   where GetUnitType(code) == type
				   select code;
		}

		/// <summary>
		/// Tags are checked in a fixed order and the first hit wins, so an item tagged both "hero"
		/// and "troop" is Infantry. Returns null when the definition has no ITaggable capability or
		/// carries none of the seven tags.
		/// </summary>
		public UnitType? GetUnitType(int unitCode)
		{
			ItemSettings settings = SettingsModel.Instance.GetSettings<ItemSettings>();
			ItemDefinition def = settings.GetItemDefinition(unitCode);

			if (def.HasCapability<ITaggable>())
			{
				ITaggable tags = def.GetCapability<ITaggable>();
				if (tags.HasTag(TAG_INFANTRY)) { return UnitType.Infantry; }
				if (tags.HasTag(TAG_SIEGE)) { return UnitType.Siege; }
				if (tags.HasTag(TAG_DRAGON)) { return UnitType.Dragon; }
				if (tags.HasTag(TAG_SUMMON)) { return UnitType.Summon; }
				if (tags.HasTag(TAG_HERO)) { return UnitType.Hero; }
				if (tags.HasTag(TAG_SHIP)) { return UnitType.Ship; }
				if (tags.HasTag(TAG_SPELL)) { return UnitType.Spell; }
			}

			return null;
		}

		public string GetUnitCategory(int code, IEnumerable<int> equipments)
		{
			return UnitService.GetUnitCategory(code, equipments);
		}




		/************************************
		/        PRODUCE
		/************************************/

		public bool CanProduce(int code)
		{
			// The "producer" link references of this code are grid tags. Every grid item with one
			// of those tags is checked for a state named "Ready-" plus the code, e.g. "Ready-1203"
			// for code 1203, and the first match returns true; with no references or no ready
			// producer the result is false.
			var linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
			var references = linkSettings.GetReferences("producer", code);
			if (references != null)
			{
				foreach (var gridTag in references)
				{
					var producers = GridFacade.GetItemsByTag(1, gridTag);
					foreach (var producer in producers)
					{
						if (ItemFacade.HasState(producer.Id, "Ready-" + code))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Lists unit codes that the descendant's "Waiting" state offers as "build-" actions but
		/// the ancestor's does not. Example: descendant has build-11 and build-12, ancestor has
		/// build-11, result is [12]. With ancestorItemCode 0 or less every descendant build code
		/// counts; with an ancestor whose "Waiting" actions are null the list comes back empty.
		/// </summary>
		public List<int> GetDifUnlockUnit(int ancestorItemCode, int descendantItemCode)
		{
			Dictionary<string, IStateActionDefinition> actions = ItemFacade.GetStateActionsByCode(descendantItemCode, "Waiting");
			List<string> newLockList;
			if (actions != null)
			{
				newLockList = FilterActionListByName("build-", actions);
			}
			else {
				newLockList = new List<string>();
			}
			
			List<int> difUnlockUnitList = new List<int>();
			int unitCode;
			if (ancestorItemCode > 0)
			{
				var oldActions = ItemFacade.GetStateActionsByCode(ancestorItemCode, "Waiting");
				if (oldActions != null) {
					var oldLockList = FilterActionListByName("build-", oldActions);
					foreach (var action in newLockList) {
						if (!oldLockList.Contains(action)) {
							// A suffix that is not an integer is still added, as 0, since TryParse
							// sets the out value to zero when it fails.
							int.TryParse(action, out unitCode);
							difUnlockUnitList.Add(unitCode);
						}
					}
				}
			}
			else {
				foreach (var action in newLockList)
				{
					int.TryParse(action, out unitCode);
					difUnlockUnitList.Add(unitCode);
				}
			}

			return difUnlockUnitList;
				
		}

		/// <summary>
		/// Keeps keys that contain name anywhere and cuts off their first name.Length characters,
		/// which gives the suffix when the key starts with name: "build-42" becomes "42".
		/// </summary>
		private List<string> FilterActionListByName(string name, Dictionary<string, IStateActionDefinition> source)
		{
			var list = new List<string>();

			foreach (var action in source.Keys)
			{
				if (action.Contains(name))
				{
					list.Add(action.Substring(name.Length));
				}
			}
			return list;
		}


		/************************************
		/        BUY FLOW
		/************************************/

		private IBuyMethod GetBuyMethod(int code, string buyMethodName)
		{
			// Looks up the named buy method on the item's IBuyable capability; null when the item
			// has no such capability, otherwise whatever GetBuyMethod returns for that name.
			ItemSettings settings = SettingsModel.Instance.GetSettings<ItemSettings>();
			ItemDefinition itemDef = settings.GetItemDefinition(code);
			if (itemDef.HasCapability<IBuyable>())
			{
				IBuyable buyable = itemDef.GetCapability<IBuyable>();
				IBuyMethod buyMethod = buyable.GetBuyMethod(buyMethodName);
				return buyMethod;
			}
			return null;
		}

		/** info **/
		public ItemInfo GetUnitBuyCost(int code)
		{
			IBuyMethod buyMethod = GetBuyMethod(code, "default");
			if (buyMethod != null)
			{
				// Only the first non-null ItemInfo among the "default" method's costs is returned,
				// and later cost entries are ignored.
				var infos = ItemFacade.GetCostsItemInfos(buyMethod.Cost);
				foreach (ItemInfo info in infos)
				{
					if (info != null)
					{
						return info;
					}
				}
			}

			// unit needs a default cost
			log.WarnFormat("Unit {0} has no buy cost info", code);
			return null;
		}

		/** query **/
		public ICanDoItResult CanBuyUnit(int code, params OperationFlag[] flags)
		{
			// Checks buying and stocking exactly one unit through the "default" buy method.
			return CommandFacade.CanBuyAndStock(code, 1, "default", flags);
		}

		/** action **/
		public void TryBuyUnit(int code, System.Action<bool> callback)
		{
			// Starts the flow with no flags; a retry from the missing-requirements notice adds
			// PayBribe.
			TryBuyUnit(code, new OperationFlag[] { }, callback);
		}

		void TryBuyUnit(int code, OperationFlag[] flags, System.Action<bool> callback)
		{
			ICanDoItResult result = CanBuyUnit(code, flags);
			if (!result.Success)
			{
				// Built before the result type is known but handed on only for the three
				// insufficient-requirement results; it re-enters this method with the PayBribe
				// flag and the same callback. In those branches the callback is not called here.
				var command = new BuyUnitPostponementCommandDelegate(TryBuyUnit, code, new[] { OperationFlag.PayBribe }, callback);
				if (result is InsufficientStockResult)
				{
					CommandFacade.NotifyMissingRequirements(result, command);
				}
				else if (result is InsufficientStatsResult)
				{
					CommandFacade.NotifyMissingRequirements(result, command);
				}
				else if (result is InsufficientStockAndStatsResult)
				{
					CommandFacade.NotifyMissingRequirements(result, command);
				}
				else if (result is InsufficientStorageResult)
				{
					// Full storage gets its own notice with no retry command, and the callback is
					// told false right away.
					var storageResult = result as InsufficientStorageResult;
					CommandFacade.NotifyFullStorage(storageResult.Storage);
					if (callback != null) { callback(result.Success); }
				}
				else
				{
					if (callback != null) { callback(result.Success); }
				}
				
				
			}
			else
			{
				// Buys and stocks one unit with the same method name and flags the check used.
				OperationResult opResult = CommandService.BuyAndStockItem(code, 1, "default", flags);
				if (opResult.Success)
				{
					ItemDefinition itemDef = ItemFacade.GetItemDefinition(code);
					// Tracked only on success, with costs and rewards summarized by the command
					// facade before sending.
					TrackingService.Track("item", new Dictionary<string, object>()
					{
						{ "Action", "buyAndStock" },
						{ "Success", true },
						{ "Item", itemDef },
						{ "Costs", CommandFacade.SummarizeUserStatTradeValues(opResult.Costs) },
						{ "Rewards", CommandFacade.SummarizeUserStatTradeValues(opResult.Rewards) }
					});

				}
				// Receives the command's own result, which can be false even after CanBuyUnit
				// passed.
				if (callback != null) { callback(opResult.Success); }
			}
		}
		public ItemInfo GetUnitReviveCost(int code)
		{
			// Revive cost comes from the "resource" buy method, taking the first non-null cost
			// info just as GetUnitBuyCost does.
			IBuyMethod buyMethod = GetBuyMethod(code, "resource");
			if (buyMethod != null)
			{
				var infos = ItemFacade.GetCostsItemInfos(buyMethod.Cost);
				foreach (var info in infos)
				{
					if (info != null)
					{
						return info;
					}
				}
			}

			// unit needs a default cost
			log.WarnFormat("Unit {0} has no revive cost info", code);
			return null;
		}

		/** query **/
		public ICanDoItResult CanReviveUnit(int code, params OperationFlag[] flags)
		{
			// A revive is checked as a purchase of one unit through the "resource" buy method.
			return CommandFacade.CanBuyItem(code, 1, "resource", flags);
		}

		/** action **/
		public void TryReviveUnit(int code, System.Action<bool> callback)
		{
			// Hands the whole purchase to the command facade's TryBuyItem with no flags, and this
			// class adds no tracking for revives.
			CommandFacade.TryBuyItem(code, "resource", callback);
		}


		/************************************
		/        OTHER
		/************************************/
		public CustomizationInfo GetCustomizationInfo(int code)
		{
			return UnitService.GetCustomization(code);
		}



		/* army */

		public ArmyMetadata GetArmyMetadata(UserArmy army)
		{
			return ArmyService.GetArmyMetadata(army);
		}

		public ArmyMetadata GetArmyMetadata(EnemyArmy army)
		{
			return ArmyService.GetArmyMetadata(army);
		}

		public int GetArmyPower(UserArmy army)
		{
			return ArmyService.GetArmyPower(army);
		}

		public int GetArmyPower(EnemyArmy army)
		{
			return ArmyService.GetArmyPower(army);
		}


		/// <summary>
		/// Null or empty data returns null before any resolving; otherwise only teamId and
		/// unitLevel are filled in, with no customization replacements.
		/// </summary>
		public static string GetComposedData(string data, int unitLevel, Team team)
		{
			if(string.IsNullOrEmpty(data)) {
				return null;
			}

			Dictionary<string, string> localVars = GetLocalVars(unitLevel, team);

			return NameResolver.Resolve(data, localVars);
		}

		/// <summary>
		/// Starts from the customization's name-replace map when one is given, then writes teamId
		/// and unitLevel over any entries with those keys; for level 3, "unitLevel" becomes "3".
		/// The keys are written into the dictionary GetNameReplace returns.
		/// </summary>
		public static Dictionary<string, string> GetLocalVars(int unitLevel, Team team, CustomizationInfo customization = null) {

			Dictionary<string, string> localVars;
			if(customization != null) {
				localVars = customization.GetNameReplace();
			} else {
				localVars = new Dictionary<string, string>();
			}

			localVars["teamId"] = team.ToString();
			localVars["unitLevel"] = unitLevel.ToString();

			return localVars;
		}
	}
}
