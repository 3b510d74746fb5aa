/*
 * Makes the base context loading task parse with GameContextParser; each read of Parser returns a
 * new parser instance.
 */
using Calnorex.Commons.Injection.Parsers;
using Calnorex.Commons.Loading;
using Calnorex.Game.Injection.Parsers;

namespace Calnorex.Game.Loading
{
    public class GameContextLoadingTask : ContextLoadingTask
    {
        public GameContextLoadingTask(float weight = 1f) : base(weight) { }

        protected override ContextParser Parser
        {
            get
            {
                return new GameContextParser();
            }
        }
    }
}
