/*
 * Exposes a building's upgrade cost to UI parts and answers requests for extra models by type. The
 * constructor fills a dictionary with one entry: a cost decorator, built around this instance and
 * stored under ICardCostModel. HasModel, GetModel and TryGetModel all look up that dictionary by
 * the requested type, and GetUpgradeCost forwards to the building controller.
 */
namespace Calnorex.Commons.Models.Town {
	using System;
	using System.Collections.Generic;
	
	using Calnorex.Commons.Facades.Items;
	using Calnorex.Commons.Injection;
	using Calnorex.Commons.UI.Parts;
	using Calnorex.Commons.Models.Town.Parts;
	using Calnorex.Game.Facades.Items;
	using Calnorex.Game.UI.Parts.Cards;
	
	public class BuildingUpgradeModel: IUIPartModel {
		public GameItemFacade ItemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
		
		protected BuildingController building;
		
		protected Dictionary<Type, object> decorators;
		
		public BuildingUpgradeModel(BuildingController building) {
			this.building = building;
			
			this.decorators = new Dictionary<Type, object> {
				{ typeof(ICardCostModel), new BuildingCostModelDecorator(this) }
			};
		}

		public virtual List<ItemInfo> GetUpgradeCost() { return this.building.GetUpgradeCost(); }

		public bool HasModel<T>() {
			return this.decorators.ContainsKey(typeof(T));
		}
		
		public virtual T GetModel<T>() {
			// Throws KeyNotFoundException when T is not registered; TryGetModel returns false
			// instead.
			return (T) this.decorators[typeof(T)];
		}
		
		public bool TryGetModel<T>(out T model) {
			model = default(T);
			
			var model_ = default(object);
			if (this.decorators.TryGetValue(typeof(T), out model_)) {
				model = (T) model_;
				return true;
			}
			
			return false;
		}
	}
}
