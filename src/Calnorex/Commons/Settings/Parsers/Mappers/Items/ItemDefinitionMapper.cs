/*
 * Builds an ItemDefinition from an item DTO. It adds one capability for each section present, in
 * the order they are checked; the lock is set as a property instead of a capability. Sub-parts go
 * through shared mappers from MapperFactory, while links, placement and depots use the helpers
 * below. MapLinkable also writes each link into the LinkSettings of the current parser context, so
 * those settings must already be in the settings model when items are mapped. The collisions
 * dictionary is only read, to find a placeable's collision by name.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Capabilities.Links;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Parsers.Dtos.Depots;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Settings.Parsers.Dtos.Links;
using Calnorex.Commons.Settings.Parsers.Mappers.Commerce;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.States;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Items
{
	/// <summary>
	/// Maps an item of the item settings to its definition, with a capability for each part it
	/// has: tags, links (also kept in the link settings), lock, states, placement (with the
	/// collision named, from the settings' collisions), depot, stock, use, purchase and sale.
	/// </summary>
	public class ItemDefinitionMapper : IMapper<ItemDefinition, ItemDefinitionDto, Dictionary<string, TileCollision>>
	{
		public virtual ItemDefinition Map (ItemDefinitionDto dto, Dictionary<string, TileCollision> collisions)
		{
			var definition = new ItemDefinition (dto.Code, dto.Name);
			if (dto.Taggable != null) {
				definition.AddCapability (MapperFactory.Get<TaggableMapper> ().Map (dto.Taggable));
			}
			// A linkable section without links adds no capability.
			if (dto.Linkable != null && dto.Linkable.Links != null) {
				definition.AddCapability (MapLinkable (dto.Code, dto.Linkable));
			}
			if (dto.Lock != null) {
				definition.Lock = MapperFactory.Get<LockMapper> ().Map (dto.Lock);
			}
			var statefulMapper = MapperFactory.Get<StatefulDefinitionMapper> ();
			// A null or empty state list adds no capability, and StatefulDefinitionMapper.Map is
			// only reached with a non-empty list.
			if (statefulMapper.IsStateful (dto.States)) {
				definition.AddCapability (statefulMapper.Map (dto.States));
			}
			if (dto.Placeable != null) {
				definition.AddCapability (MapPlaceable (dto.Placeable, collisions));
			}
			if (dto.Depot != null) {
				definition.AddCapability (MapDepot (dto.Depot));
			}
			if (dto.Stockable != null) {
				definition.AddCapability (new Stockable (dto.Stockable.Storage, dto.Stockable.Weight));
			}
			if (dto.Consumable != null) {
				definition.AddCapability (new Consumable (MapperFactory.Get<RewardMapper> ().Map (dto.Consumable.Reward)));
			}
			if (dto.Buyable != null) {
				definition.AddCapability (MapperFactory.Get<BuyableMapper> ().Map (dto.Buyable));
			}
			if (dto.Sellable != null) {
				definition.AddCapability (new Sellable (MapperFactory.Get<RewardMapper> ().Map (dto.Sellable.Reward), MapperFactory.Get<CostMapper> ().Map (dto.Sellable.Cost)));
			}
			return definition;
		}

		protected Linkable MapLinkable (int code, LinkableDto dto)
		{
			var linkable = new Linkable ();
			LinkSettings links = ParserContextHolder.Context.SettingsModel.GetSettings<LinkSettings> ();
			// Each link is recorded twice: on the item's Linkable by name and reference, and in
			// LinkSettings together with the item's code.
			foreach (LinkDto link in dto.Links) {
				linkable.AddReference (link.LinkName, link.Reference);
				links.AddLink (link.LinkName, code, link.Reference);
			}
			return linkable;
		}

		/// <summary>
		/// An item with no size takes one tile.
		/// </summary>
		protected PlaceableDefinition MapPlaceable (PlaceableDto dto, Dictionary<string, TileCollision> collisions)
		{
			TileCollision collision = null;
			// No collision name gives a null collision; a name that is not in the dictionary
			// throws ArgumentException.
			if (dto.Collision != null && !collisions.TryGetValue (dto.Collision, out collision)) {
				throw new ArgumentException ("Unknown collision " + dto.Collision);
			}
			// Sizes below one become one: width 0 gives 1, and width 3 stays 3.
			var map = new CollisionMap (Math.Max (1, dto.Width), Math.Max (1, dto.Length), collision);
			return new PlaceableDefinition (map, dto.Moveable, dto.Rotatable, dto.Multiplace);
		}

		protected DepotDefinition MapDepot (DepotDto dto)
		{
			var constraints = new List<DepotConstraint> ();
			if (dto.Constraints != null) {
				foreach (DepotConstraintDto constraint in dto.Constraints) {
					// The codes text is read by CsvHelper.GetIntegers, as are the allowed item
					// codes below.
					constraints.Add (new DepotConstraint (CsvHelper.GetIntegers (constraint.Codes), constraint.MaxQuantity));
				}
			}
			return new DepotDefinition (dto.Capacity, CsvHelper.GetIntegers (dto.AllowedItemCodes), dto.MustTransfer, constraints);
		}
	}
}
