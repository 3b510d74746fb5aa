using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Facades.Items;

namespace Calnorex.Game.Tasks.Tutorials.Town
{
    public class TownTutorialWaitChangeStateTask : AbstractSubTask
    {
        private bool waiting;
        
        private string targetState;

        public TownTutorialWaitChangeStateTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            int itemId = GetParameterValue<int>("itemId");
            targetState = GetParameterValue<string>("newState");
            string ignore = TryGetParameterValue<string>("ignore", string.Empty);

            // Injectar a BasicEventManager
            BasicEventManager eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

            // The handler is added before the current state is read, so a change between the read
            // and the wait is still caught.
            eventManager.AddHandler<ChangeStateEventArgs>(OnStateChanged, itemId);

            // Injectar el ItemFacade

            ItemFacade itemFacade = Context.Instance.GetObject<ItemFacade>("itemFacade");

            Item item = itemFacade.GetItem(itemId);

            IStateful stateful = item.GetCapability<IStateful>();
            
            bool isInState = IsTargetState(stateful.LastKnownState.Name);

            // No wait when the item is already in the target state or in the "ignore" state. Both
            // checks use the prefix before '-'.
            waiting = isInState == false && ShouldIgnoreState(stateful.LastKnownState.Name, ignore) == false;
            // Also ends if a state event arrives with the target prefix; any other state keeps the
            // wait going.
            while (waiting)
            {
                yield return null;
            }

            eventManager.RemoveHandler<ChangeStateEventArgs>(OnStateChanged);
        }
        
        private void OnStateChanged(object sender, ChangeStateEventArgs args)
        { 
            // If the new state is not the desired state, then we must keep waiting
            if(IsTargetState(args.NewState.Name) == false)
            {
                waiting = true;
            }
            else
            {
                waiting = false;
            }
        }
        /// <summary>
        /// The "ignore" value is compared the same way as the target, prefix before '-'. It
        /// defaults to empty, which only matches a state name that starts with '-'.
        /// </summary>
        private bool ShouldIgnoreState(string currentState, string ignoreState)
        {
            return IsTargetState(currentState, ignoreState);
        }       
        private bool IsTargetState(string newState)
        {
            return IsTargetState(newState, this.targetState);
        } 
        
        /// <summary>
        /// This is a workaround, since 'upgrade' states are dynamically generated 
        /// as 'upgrade-100' to communicate progress, and 'ready' state is named 'upgrade-completed' 
        /// so that we cannot rely on plain comparison of the state name, 
        /// hence we must cut the 'progress' 
        /// part of the state name before moving to actual 'targetState' comparison.
        /// </summary>
        private bool IsTargetState(string newState, string targetState)
        {
            // Example: "upgrade-100" becomes "upgrade", so it matches a target of "upgrade".
            string simpleName = newState.Split('-')[0];

            return simpleName == targetState;
        }
    }
}
