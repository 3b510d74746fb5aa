using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Capabilities.Indexes;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Services.Units;

namespace Calnorex.Game.Facades.Items
{
	/// <summary>
	/// The game's item facade: besides the items and their states, how they are shown (their
	/// views), their rarity, the levels of units, where the items are and how they are moved,
	/// and which item a building becomes when it is upgraded.
	/// </summary>
	public partial class GameItemFacade : Calnorex.Commons.Facades.Items.ItemFacade
	{
		public const int TownGridCode = 1;

		protected IGridService GridService { get; set; }

		protected IUnitService UnitService { get; set; }

		protected Calnorex.Game.Facades.Ads.GameRewardingAdsFacade RewardingAdsFacade { get; set; }

		#region Views

		public bool HasViewDefinition (int code)
		{
			return SettingsModel.Instance.GetSettings<ViewSettings> ().HasViewDefinition (code);
		}

		public ViewDefinition GetViewDefinition (int code)
		{
			return SettingsModel.Instance.GetSettings<ViewSettings> ().GetViewDefinition (code);
		}

		public ViewDefinition GetViewDefinitionById (int id)
		{
			return GetViewDefinition (GetItemCode (id));
		}

		public ViewStatDefinition GetViewStatDefinition (string name)
		{
			return SettingsModel.Instance.GetSettings<ViewSettings> ().GetViewStatDefinition (name);
		}

		/// <summary>
		/// Whether the view of that code has the tag.
		/// </summary>
		public bool HasViewTag (string tag, int code)
		{
			return HasViewDefinition (code) && GetViewDefinition (code).HasTag (tag);
		}

		/// <summary>
		/// Whether the view of the item of that id has the tag.
		/// </summary>
		public bool HasViewTag (int id, string tag)
		{
			return HasViewTag (tag, GetItemCode (id));
		}

		public void GetIconSprite (int code, out string iconName, out string atlasName)
		{
			ViewDefinition view = GetViewDefinition (code);
			iconName = view.IconName;
			atlasName = view.AtlasName;
		}

		public bool IsEnterable (int id)
		{
			return HasViewDefinition (GetItemCode (id)) && GetViewDefinitionById (id).Enterable;
		}

		/// <summary>
		/// The placed items of the town whose view has the tag.
		/// </summary>
		public IList<Item> GetItemsWithViewTag (string tag)
		{
			IGrid grid = GridService.GetGrid (TownGridCode);
			return grid != null && grid.HasCapability<ItemsByViewTagIndex> () ? grid.GetCapability<ItemsByViewTagIndex> ().Get (tag) : new List<Item> ();
		}

		#endregion

		#region Rarity and levels

		/// <summary>
		/// Null when the item has no rarity.
		/// </summary>
		public RarityDefinition GetRarity (int code)
		{
			return GetItemDefinition (code).GetCapability<RarityDefinition> ();
		}

		/// <summary>
		/// Unknown when the item has no rarity.
		/// </summary>
		public RarityCategory GetRarityCategory (int code)
		{
			RarityDefinition rarity = GetRarity (code);
			return rarity != null ? rarity.Category : RarityCategory.Unknown;
		}

		public bool HasLeveler (int code)
		{
			return UnitService.HasLeveler (code);
		}

		public int GetUnitLevel (int code)
		{
			return UnitService.GetLevel (code);
		}

		public int GetUnitMaxLevel (int code)
		{
			return UnitService.GetMaxLevel (code);
		}

		/// <summary>
		/// The building's level: one more than its "level" counter.
		/// </summary>
		public int GetCurrentLevelUpgrade (int id)
		{
			IStateful stateful = GetItem (id).GetCapability<IStateful> ();
			return stateful != null ? stateful.Counters.GetValue ("level") + 1 : 1;
		}

		#endregion

		#region Transformations

		/// <summary>
		/// The code that the item of that id becomes when upgraded; its own code when it does not
		/// become another.
		/// </summary>
		public int GetTransformItemCode (int id)
		{
			return GetTransformItemCodeByCode (GetItemCode (id));
		}

		/// <summary>
		/// The code that an item of that code becomes (the first of its states that transforms
		/// it); its own code when it does not become another.
		/// </summary>
		public int GetTransformItemCodeByCode (int code)
		{
			StatefulDefinition stateful = GetItemDefinition (code).GetCapability<StatefulDefinition> ();
			if (stateful != null) {
				foreach (IStatefulStateDefinition state in stateful.GetStates ()) {
					if (state.TransformTo.HasValue && state.TransformTo.Value > 0) {
						return state.TransformTo.Value;
					}
				}
			}
			return code;
		}

		/// <summary>
		/// The code of the item as it was last transformed: its current code.
		/// </summary>
		public int GetLastTransformItemCode (int id)
		{
			return GetItemCode (id);
		}

		/// <summary>
		/// How many placed items there are of the code's family: the code, those it becomes and
		/// those that become it.
		/// </summary>
		public int GetItemFamilyQuantity (int code)
		{
			var family = new HashSet<int> ();
			for (int next = code; family.Add (next); next = GetTransformItemCodeByCode (next)) {
			}
			ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings> ();
			bool grown = true;
			while (grown) {
				grown = false;
				foreach (ItemDefinition definition in itemSettings.GetItemDefinitions ()) {
					if (!family.Contains (definition.Code) && family.Contains (GetTransformItemCodeByCode (definition.Code))) {
						grown |= family.Add (definition.Code);
					}
				}
			}
			int quantity = 0;
			foreach (int member in family) {
				quantity += ItemService.GetItemsByCode (member).Count;
			}
			return quantity;
		}

		#endregion

		#region Interactions

		/// <summary>
		/// Whether the item's current state can be sped up (with gems).
		/// </summary>
		public bool IsAccelerable (int id)
		{
			return HasActionState (id, ItemActions.Accelerate);
		}

		/// <summary>
		/// Whether the item's current state can be sped up by watching a video, and a video is
		/// there to watch.
		/// </summary>
		public bool IsAccelerableByAds (int id)
		{
			return HasActionState (id, ItemActions.LimitedAction) && RewardingAdsFacade.IsRewardingAdsAvailable (id);
		}

		#endregion

		#region Places

		public bool IsMovable (int id)
		{
			IPlaceableDefinition placeable = GetItem (id).GetCapability<IPlaceableDefinition> ();
			return placeable != null && placeable.Moveable;
		}

		public int GetItemWidthById (int id)
		{
			IPlaceableDefinition placeable = GetItem (id).GetCapability<IPlaceableDefinition> ();
			return placeable != null ? placeable.Width : 1;
		}

		public int GetItemLengthById (int id)
		{
			IPlaceableDefinition placeable = GetItem (id).GetCapability<IPlaceableDefinition> ();
			return placeable != null ? placeable.Length : 1;
		}

		public bool CanPlaceItemAt (int code, TilePosition position)
		{
			return GridService.CanBePlacedAt (code, position);
		}

		public bool CanMoveItemTo (int id, TilePosition position)
		{
			return GridService.CanMoveItemAt (id, position);
		}

		public bool MoveItemTo (int id, TilePosition position)
		{
			return CommandService.MoveItem (id, position).Success;
		}

		public bool MoveItemStackTo (int id, TilePosition position)
		{
			return CommandService.MoveItemStack (id, position).Success;
		}

		/// <summary>
		/// An empty tile of the town taken at random.
		/// </summary>
		public Index2 GetRandomFreeTilePosition ()
		{
			return GridService.GetEmptyTileOf (TownGridCode);
		}

		#endregion
	}
}
