/*
 * Defers an interaction between an item and a named action, with optional follow-up commands that
 * depend on the outcome. Execute calls the stored interaction callback with the item, action name
 * and flags, then checks the result's Success flag. On success it runs the success command;
 * otherwise it runs the failure command. At most one of the two runs, and neither runs if it is
 * null. On the not-run path it calls the not-run callback if present and passes NotExecute only to
 * the success command. The failure command receives nothing on that path.
 */
using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class InteractPostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        public delegate InteractResult Delegation(Item item, string actionName, params OperationFlag[] flags);
        public delegate void NotDelegation();

        /// <summary>
        /// The interaction callback. Its result decides which follow-up command, if any, runs.
        /// </summary>
        private Delegation OwnDelegation;
        private NotDelegation notDelegation;
        private Item item;
        private string actionName;
        private AbstractPostponementCommandDelegate nestedSuccesPostponementCommandDelegate;
        private AbstractPostponementCommandDelegate nestedFailurePostponementCommandDelegate;
        private OperationFlag[] flags;

        /// <summary>
        /// This is the only overload that sets the not-run callback. It leaves both follow-up
        /// commands null.
        /// </summary>
        public InteractPostponementCommandDelegate(Delegation delegation, NotDelegation notDelegation, Item item, string actionName, params OperationFlag[] flags)
        {
            this.actionName = actionName;
            this.item = item;
            this.flags = flags;
            OwnDelegation = delegation;
            this.notDelegation = notDelegation;
        }

        public InteractPostponementCommandDelegate(Delegation delegation, Item item, string actionName, params OperationFlag[] flags)
        {
            this.actionName = actionName;
            this.item = item;
            this.flags = flags;
            OwnDelegation = delegation;
        }

        /// <summary>
        /// Chains to the overload without a not-run callback, so a command built this way has
        /// follow-ups but no not-run callback of its own.
        /// </summary>
        public InteractPostponementCommandDelegate(Delegation delegation, Item item, string actionName,
            AbstractPostponementCommandDelegate succesPostponementCommandDelegate,
            AbstractPostponementCommandDelegate failurePostponementCommandDelegate,
            params OperationFlag[] flags)
            : this(delegation, item, actionName, flags)
        {
            nestedSuccesPostponementCommandDelegate = succesPostponementCommandDelegate;
            nestedFailurePostponementCommandDelegate = failurePostponementCommandDelegate;

        }

        public override void Execute()
        {
            InteractResult result = OwnDelegation(item, actionName, flags);
            // Example: if Success is false and only a success command is set, neither branch
            // matches and nothing further runs.
            if (result.Success && nestedSuccesPostponementCommandDelegate != null)
            {
                nestedSuccesPostponementCommandDelegate.Execute();
            }
            else if (!result.Success && nestedFailurePostponementCommandDelegate != null)
            {
                nestedFailurePostponementCommandDelegate.Execute();
            }
        }
        
        public override void NotExecute()
        {
            if(notDelegation != null)
            {
                notDelegation();
            }
            // The success command is the one that would have run if the interaction succeeded. It
            // is the one told that nothing ran.
            if (nestedSuccesPostponementCommandDelegate != null)
            {
                nestedSuccesPostponementCommandDelegate.NotExecute();
            }
        }
    }
}
