using log4net;

namespace Calnorex.Commons.Facades
{
    /// <summary>
    /// Base of the facades that the views call; each gets a logger named after its own class.
    /// </summary>
    public abstract class BaseFacade
    {
        protected readonly ILog log;

        protected BaseFacade()
        {
            log = LogManager.GetLogger(GetType());
        }
    }
}
