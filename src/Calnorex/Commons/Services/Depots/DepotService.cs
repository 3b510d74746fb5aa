/*
 * Finds the items tagged "Depot" in a grid, through GridService, and in racks, through
 * RackService. It keeps only those whose IDepotDefinition allows the item code, then moves
 * quantities into and out of their IDepot content. Each change is saved with
 * ItemService.UpdateItem and followed by a deposit or removal event. The single-depot operations
 * check capacity or stock and throw before changing anything. The bulk operations spread a
 * quantity across the sorted suitable depots by calling those single-depot operations. Deposits
 * fill in list order and removals drain in reverse, so the depots filled first are emptied last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Events.Racks;
using Calnorex.Commons.Models.Capabilities.Depots;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Items;

namespace Calnorex.Commons.Services.Depots {

	public class DepotService : IDepotService {
	
		public event EventHandler<DepositItemEventArgs> itemDeposited;
		public event EventHandler<RemoveDepositedItemEventArgs> itemRemoved;

		
		// ---------------------------------------------------------------
		// Dependencies
		// ---------------------------------------------------------------
		
		protected IItemService ItemService { get; set; }
		protected IGridService GridService { get; set; }
		/// <summary>
		/// This dependency is typed as IItemService and supplies the rack-scope depots through its
		/// tag lookup.
		/// </summary>
		protected IItemService RackService { get; set; }

		// ---------------------------------------------------------------
		// Methods
		// ---------------------------------------------------------------

		public IList<Item> FindDepots(int gridCode, params ItemScope[] scopes) {
			List<Item> depots = new List<Item>();
			// Each requested scope adds its depots to the list, and passing no scopes returns an
			// empty list.
			if (scopes.Contains(ItemScope.Grid)) {
				depots.AddRange(GridService.GetItemsByTag(gridCode, "Depot"));
			}
			if (scopes.Contains(ItemScope.Rack)) {
				depots.AddRange(RackService.GetItemsByTag("Depot"));
			}
			return depots;
		}

		public IList<Item> FindDepotsForItem(int gridCode, int itemCode, params ItemScope[] scopes) {
			return FindDepotsForItem(gridCode, itemCode, null, scopes);
		}
		
		public IList<Item> FindDepotsForItem(int gridCode, int itemCode, Comparison<Item> comparison, params ItemScope[] scopes) {
			IList<Item> depots = FindDepots(gridCode, scopes);
			// Depots that have no IDepotDefinition capability are dropped here, through
			// IsSuitableFor.
			List<Item> suitableDepots = depots.Where(depot => IsSuitableFor(itemCode, depot)).ToList();
			if (comparison != null) {
				suitableDepots.Sort(comparison);
			} else {
			    // Without a comparison, the order comes from Item's default comparison.
			    suitableDepots.Sort();
			}
			return suitableDepots;
		}
		
		protected bool IsSuitableFor(int code, Item depot) {
			if (depot.HasCapability<IDepotDefinition>()) {
			    IDepotDefinition capability = depot.GetCapability<IDepotDefinition>();
				return capability.IsItemAllowed(code);
			}
			else {
				return false;
			}
		}
		
		public int GetDepositedQuantity(int gridCode, int itemCode, params ItemScope[] scopes) {
			int q = 0;
			// Every suitable depot is expected to have an IDepot capability. The total is summed
			// over all of them.
			IList<Item> depots = FindDepotsForItem(gridCode, itemCode, scopes);
			foreach (Item depot in depots) {
				IDepot capability = depot.GetCapability<IDepot>();
				q += capability.Content.GetQuantity(itemCode);
			}
			return q;
		}
		
		public void DepositItem(Item depotItem, int code, int quantity) {
			if (quantity == 0) {
				return;
			}
			
			ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
			// The item definition is looked up only so it can be passed in the event.
			var item = itemSettings.GetItemDefinition(code);
			
			IDepot capability = depotItem.GetCapability<IDepot>();
			// The capacity check comes before any change, so a rejected deposit leaves the content
			// and the stored item unchanged.
			if (quantity > capability.GetFreeCapacity(code))
				throw new Exception(string.Format("Cannot deposit {0} items ({1}) in depot '{2}' ({3})", quantity, code, depotItem.Definition.Name, depotItem.Code));
			
			capability.Content.Add(code, quantity);
			ItemService.UpdateItem(depotItem);

			if (itemDeposited != null)
				itemDeposited(this, new DepositItemEventArgs(depotItem, item, quantity));
		}
		
		public void DepositItem(int gridCode, int code, int quantity, Comparison<Item> comparison, params ItemScope[] scopes) {
			IList<Item> depots = FindDepotsForItem(gridCode, code, comparison, scopes);
			// Depots are filled greedily in sorted order. For example, 10 items with free space of
			// 4 and then 8 go in as 4 and 6.
			for (int i = 0; i < depots.Count && quantity > 0; ++i) {
				Item depot = depots[i];
				IDepot capability = depot.GetCapability<IDepot>();
				int q = Math.Min(quantity, capability.GetFreeCapacity(code));
				// Full depots are skipped. Calling DepositItem with q of 0 would simply return.
				if (q > 0) {
					DepositItem(depot, code, q);
					quantity -= q;
				}
			}
			// Deposits already made in the loop are saved and their events raised before this
			// throw.
			if (quantity > 0)
				throw new Exception("Cannot deposit items (" + code + ") in grid (" + gridCode + ") depots");
		}
		
		public void RemoveItem(Item depotItem, int code, int quantity) {
			if (quantity == 0) {
				return;
			}
			
			ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
			var item = itemSettings.GetItemDefinition(code);
			
			IDepot capability = depotItem.GetCapability<IDepot>();
			if (capability.Content.GetQuantity(code) < quantity)
				throw new Exception(string.Format("Cannot remove {0} items ({1}) from depot '{2}' ({3})", quantity, code, depotItem.Definition.Name, depotItem.Code));
			
			capability.Content.Remove(code, quantity);
			ItemService.UpdateItem(depotItem);

			if (itemRemoved != null)
				itemRemoved(this, new RemoveDepositedItemEventArgs(depotItem, item, quantity));
		}
		
		public void RemoveItem(int gridCode, int code, int quantity, Comparison<Item> comparison, params ItemScope[] scopes) {
			IList<Item> depots = FindDepotsForItem(gridCode, code, comparison, scopes);
			// Walking backwards takes items from the end of the sorted list first, the reverse of
			// the deposit order.
			for (int i = depots.Count - 1; i >= 0 && quantity > 0; --i) {
				Item depot = depots[i];
				IDepot capability = depot.GetCapability<IDepot>();
				int q = Math.Min(quantity, capability.Content.GetQuantity(code));
				if (q > 0) {
					RemoveItem(depot, code, q);
					quantity -= q;
				}
			}
			// As with deposits, removals already made stay saved when the leftover quantity throws
			// here.
			if (quantity > 0)
				throw new Exception("Cannot remove items (" + code + ") in grid (" + gridCode + ") depots");
		}

		public void IncreaseCapacity(Item depotItem, int capacity) {
			if (capacity == 0) {
				return;
			}
			// A negative capacity is rejected, so capacity can only grow through this method.
			if (capacity < 0) {
				throw new Exception(string.Format("Cannot decrease depot '{0}' ({1}) capacity in {2}", depotItem.Definition.Name, depotItem.Code, capacity));
			}
			
			IDepot cap = depotItem.GetCapability<IDepot>();
			cap.AddCapacity(capacity);
			ItemService.UpdateItem(depotItem);
		}
		
		/// <summary>
		/// Clearing empties every item code from the content at once and raises no itemRemoved
		/// event.
		/// </summary>
		public void Clear(Item depotItem) {
			IDepot capability = depotItem.GetCapability<IDepot>();
			capability.Content.Clear();
			ItemService.UpdateItem(depotItem);
		}
	}
}
