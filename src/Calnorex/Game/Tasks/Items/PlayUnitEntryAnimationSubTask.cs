/*
 * Triggers the unit entry on the controller of the given item, fetched by the item's Id from
 * GameItemFacade.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Items {

	public class PlayUnitEntryAnimationSubTask : AbstractSubTask {
		
		private GameItemFacade itemFacade;
		private Item item;
		
		public PlayUnitEntryAnimationSubTask(Dictionary<string,ITaskParameter> parameters) : base(parameters) {

		}

		public override IEnumerator Update() {
			this.Setup ();

			// The cast throws InvalidCastException when the controller is not a
			// WarTempleController. A null controller passes the cast and fails on the UnitEntry
			// call.
			var warTempleController = (WarTempleController) this.itemFacade.GetItemControllerById(this.item.Id);
			warTempleController.UnitEntry();

			yield return null;
		}

		public override bool AtOnce() {
			return true;
		}
		
		private void Setup() {
			this.itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

			this.item = this.GetParameterValue<Item>("item");
		}
	}
}
