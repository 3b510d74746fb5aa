/*
 * Shows and hides popup loading indicators. Each ShowLoading runs the popup's configured loading
 * task, which waits on a fresh flag trigger, and queues that trigger. Each HideLoading flags the
 * oldest queued trigger. Hides therefore pair with shows by call order, not by which popup is
 * passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Popups
{
    public class GamePopupManager : PopupManager
    {
        public override string Path
        {
            get { return "Popups/"; }
        }


        private TaskConfiguredManager TaskConfiguredManager { get; set; }

        private Queue<FlagTrigger> loadingTriggers = new Queue<FlagTrigger>();

        public override void ShowLoading(Transform root, Popup popup)
        {
            var trigger = new FlagTrigger();
            TaskConfiguredManager.Execute(popup.LoadingTask,
                new
                    {
                        parent = root,
                        waitFor = trigger
                    });
            loadingTriggers.Enqueue(trigger);
        }

        public override bool HideLoading(Popup popup)
        {
            if(loadingTriggers.Count > 0)
            {
                // Setting Flag releases the loading task that was given this trigger as waitFor.
                // With nothing queued, the method reports false and changes nothing.
                loadingTriggers.Dequeue().Flag = true;
                return true;
            }

            return false;
        }
    }
}
