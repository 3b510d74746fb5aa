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
    /// <summary>
    /// Returns wether the item is in the desired state or not.
    /// </summary> 
    public class TownTutorialGetIsInStateTask : AbstractSubTask
    {
        /// <summary>
        /// Never read in this class.
        /// </summary>
        private bool waiting;
        
        private string targetState;

        public TownTutorialGetIsInStateTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override IEnumerator Update()
        {
            int itemId = GetParameterValue<int>("itemId");
            targetState = GetParameterValue<string>("state");

            // Injectar el ItemFacade

            ItemFacade itemFacade = Context.Instance.GetObject<ItemFacade>("itemFacade");

            Item item = itemFacade.GetItem(itemId);

            IStateful stateful = item.GetCapability<IStateful>();
            
            // Both the current state and the target are compared on the text before the first '-'.
            bool isInState = IsTargetState(stateful.LastKnownState.Name);

            // Reads the current state only once and does not wait for it to change.
            SetParameterValue("isInState", isInState);

            yield return null;
            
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
                // Keeps the text before the first '-': "upgrade-100" and "upgrade-completed" both
                // become "upgrade". A name with no '-' is kept whole.
                string simpleName = newState.Split('-')[0];

                return simpleName == targetState;
        }
    
    }
}
