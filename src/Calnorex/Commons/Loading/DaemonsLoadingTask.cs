/*
 * Starts the game daemons and registers hooks on the application manager: a reload hook that waits
 * for and pauses the daemons is added on every run, while a shutdown hook that waits for and stops
 * them is added only the first time any instance runs in the process. The static flag is what
 * tells these two apart.
 */
using System.Collections;

using Calnorex.Commons.Applications;
using Calnorex.Commons.Daemons;

namespace Calnorex.Commons.Loading {
    
    /// <summary>
    /// Inicia los demonios del juego.
    /// </summary>
    public class DaemonsLoadingTask : BaseLoadingTask {
        
        /// <summary>
        /// Static, so it is shared by every instance of this task. Once it is set, later instances
        /// skip registering the shutdown hook.
        /// </summary>
        protected static bool done;

        public DaemonsLoadingTask(float weight = 1f) : base(weight) {}
        
        public override bool RequiresContext { get { return true; } }
        
        [Inject] private IApplicationManager ApplicationManager { get; set; }
        
        [Inject] private IDaemonManager DaemonManager { get; set; }
        
        /// <summary>
        /// Inicia los demonios del juego.
        /// </summary>
        public override IEnumerator Update() {
            DaemonManager.RunDaemons();
            // Unlike the shutdown hook, this runs on every execution of the task, so each run
            // registers its own reload hook.
            ApplicationManager.AddReloadHook(DaemonManager.WaitAndPauseDaemons());
            //No necesitamos detenerlos al volver de Shutdown
            if (!done) {
                ApplicationManager.AddShutdownHook(DaemonManager.WaitAndStopDaemons());
                done = true;
                yield break;
            }
        }
        
    }
    
}
