/*
 * Becomes true once the initial-items-ready event has been received, and then stays true because
 * nothing resets the flag, not even a later Initiate. The handler is registered in Initiate and
 * removed in Finalise.
 */
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Game.Events;

namespace Calnorex.Game.Condition{

	public class IsInitialItemsReadyCondition : PausableCondition{

		public BasicEventManager BasicEventManager { private get; set; }

		private bool ready;

		public override void Initiate (){
			base.Initiate ();
			BasicEventManager.AddHandler<InitialItemsReadyEventArgs>(OnInitialItemsReady);
		}

		public override void Finalise (){
			base.Finalise ();
			BasicEventManager.RemoveHandler<InitialItemsReadyEventArgs>(OnInitialItemsReady);
		}

		public override bool Accomplished (){
			return DoInvert (ready);
		}

		private void OnInitialItemsReady(object sender, InitialItemsReadyEventArgs e){
			ready = true;
			Change ();
		}

	}


}
