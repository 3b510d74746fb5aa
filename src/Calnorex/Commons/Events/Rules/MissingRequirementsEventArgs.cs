using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;

namespace Calnorex.Commons.Events.Rules
{
    /// <summary>
    /// Something could not be done for what it costs: CanDoItResult says what is missing, and
    /// CommandDelegate does it once that is got, or gives it up.
    /// </summary>
    public class MissingRequirementsEventArgs : BasicEventArgs
    {
        public MissingRequirementsEventArgs(ICanDoItResult canDoItResult, AbstractPostponementCommandDelegate commandDelegate)
        {
            CanDoItResult = canDoItResult;
            CommandDelegate = commandDelegate;
        }

        public override string Name
        {
            get { return "MISSING_REQUIREMENTS"; }
        }

        public ICanDoItResult CanDoItResult { get; private set; }

        public AbstractPostponementCommandDelegate CommandDelegate { get; private set; }
    }
}
