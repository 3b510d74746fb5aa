/*
 * Wraps a callback that takes a task parameter list, with an optional not-run callback or an
 * optional chained command. Execute calls the main callback and then runs the chained command.
 * NotExecute calls the not-run callback and then forwards NotExecute to the chained command. Each
 * path therefore covers this command and the next one in the chain.
 */
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class GenericPostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        public delegate void Delegation(TaskParameterList parameterList);
        public delegate void NotDelegation(TaskParameterList parameterList);

        private Delegation delegation;
        private NotDelegation notDelegation;

        /// <summary>
        /// A command chained after this one. It receives the same Execute or NotExecute call as
        /// this command, and always after it.
        /// </summary>
        private AbstractPostponementCommandDelegate postponementCommandDelegate;

        private TaskParameterList parameterList;

        /// <summary>
        /// This overload sets the not-run callback but leaves the chained command null. No
        /// constructor sets both.
        /// </summary>
        public GenericPostponementCommandDelegate(Delegation delegation, NotDelegation notDelegation, TaskParameterList parameterList)
            : this(delegation, parameterList)
        {
            this.notDelegation = notDelegation;
        }

        public GenericPostponementCommandDelegate(Delegation delegation, TaskParameterList parameterList)
        {
            this.delegation = delegation;
            this.parameterList = parameterList;
        }

        /// <summary>
        /// This overload sets a chained command but leaves the not-run callback null, so NotExecute
        /// only reaches the chained command.
        /// </summary>
        public GenericPostponementCommandDelegate(Delegation delegation, TaskParameterList parameterList, AbstractPostponementCommandDelegate postponementCommandDelegate)
            : this(delegation, parameterList)
        {
            this.postponementCommandDelegate = postponementCommandDelegate;
        }

        public override void Execute()
        {
            // The main callback runs first, so any state it changes is already in place when the
            // chained command executes.
            delegation(parameterList);

            if (postponementCommandDelegate != null)
            {
                postponementCommandDelegate.Execute();
            }
            
        }

        public override void NotExecute()
        {
            if (notDelegation != null)
            {
                notDelegation(parameterList);
            }
            
            // The chained command is told about the not-run path even when this command has no
            // not-run callback of its own.
            if(postponementCommandDelegate!=null)
            {
                postponementCommandDelegate.NotExecute();
            }
        }
    }
}
