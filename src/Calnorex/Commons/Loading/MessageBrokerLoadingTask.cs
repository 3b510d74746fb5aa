/*
 * Enables the injected message broker in one step and logs it; the task finishes in the same
 * frame.
 */
using System.Collections;
using Calnorex.Commons.Daemons.Backend;
using Calnorex.Commons.Services.Locks;

namespace Calnorex.Commons.Loading {
    public class MessageBrokerLoadingTask : BaseLoadingTask {
        public MessageBrokerLoadingTask(float weight = 1f) : base(weight) {}
        
        public override bool RequiresContext { get { return true; } }
        
        [Inject] private IMessageBroker MessageBroker { get; set; }
        
        public override IEnumerator Update() {
            // Setting this flag is the only change to the broker made here.
            MessageBroker.Enabled = true;
            log.Info("Message broker enabled");
            yield break;
        }
    }
}
