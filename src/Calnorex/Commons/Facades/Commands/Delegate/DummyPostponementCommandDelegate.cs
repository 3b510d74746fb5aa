/*
 * Placeholder command whose run path and not-run path both do nothing.
 */
namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public class DummyPostponementCommandDelegate : AbstractPostponementCommandDelegate
    {
        public override void Execute()
        {
            
        }

        public override void NotExecute()
        {
            
        }
    }
}
