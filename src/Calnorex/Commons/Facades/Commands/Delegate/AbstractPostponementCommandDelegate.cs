/*
 * Base contract for deferred commands: one path when run, another when not run.
 */
using System;

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public abstract class AbstractPostponementCommandDelegate
    {
        public abstract void Execute();
        public abstract void NotExecute();
    }
}
