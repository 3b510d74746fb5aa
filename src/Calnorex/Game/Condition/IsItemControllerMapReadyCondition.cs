/*
 * Reports the readiness flag of the ItemControllersMap singleton, read fresh on each Accomplished
 * call. The ready event only calls Change so the owner re-evaluates, and it carries no state of
 * its own.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events;
using Calnorex.Game.Items;
using Calnorex.Game.Events;

namespace Calnorex.Game.Condition{
	public class IsItemControllerMapReadyCondition : PausableCondition{

		public BasicEventManager BasicEventManager {private get; set;}


		public override void Initiate (){
			base.Initiate ();
			BasicEventManager.AddHandler<ItemControllerMapReadyEventArgs>(OnReady);
		}

		public override void Finalise (){
			base.Finalise ();
			BasicEventManager.RemoveHandler<ItemControllerMapReadyEventArgs>(OnReady);
		}

		public override bool Accomplished() {
			return DoInvert(ItemControllersMap.Instance.IsReady);
		}

		private void OnReady(object sender, ItemControllerMapReadyEventArgs e){
			Change ();
		}

	}
}
