/*
 * Mirrors whether the ItemsRootController singleton is active and enabled, reading Unity's
 * isActiveAndEnabled on each Accomplished call. Setup subscribes to the controller's enable event
 * so that changes call Change. Finalise detaches the handler before base.Finalise, and skips this
 * when the singleton no longer exists.
 */
using UnityEngine;
using System;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Items;
using Calnorex.Game.Characters.Controller;


namespace Calnorex.Game.Condition{

	public class IsItemRootActiveCondition : PausableCondition{

		public  IsItemRootActiveCondition (){}

		public override void Initiate (){
			base.Initiate ();
            this.Setup();
		}

		public override bool Accomplished() {
            bool activeRoot = ItemsRootController.Instance.isActiveAndEnabled;
			return DoInvert (activeRoot);
		}

		public override void Finalise (){
            if(ItemsRootController.Instance != null)
            {
                ItemsRootController.Instance.OnEnableEventHandler -= OnRootChangeEnabling;
            }
            base.Finalise ();
		}

        private void Setup()
        {
            ItemsRootController.Instance.OnEnableEventHandler += OnRootChangeEnabling;
        }

		private void OnRootChangeEnabling(object sender, EventArgs args)
		{
            Change();
		}

	}
}
