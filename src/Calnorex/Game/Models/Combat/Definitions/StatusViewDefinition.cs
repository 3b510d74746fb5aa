/*
 * Binds a status name and class to the names of the tasks run at its start, on apply and at its
 * end, plus two animation permissions. GetEmpty yields one with no tasks.
 */
namespace Calnorex.Game.Models.Combat.Definitions {
    public class StatusViewDefinition {

        public StatusViewDefinition(string name, string statusClass, string startTask, string applyTask, string endTask, bool canAnimate, bool canAnimateOnGetHit) {
            this.Name = name;
            this.StatusClass = statusClass;
            this.StartTask = startTask;
            this.ApplyTask = applyTask;
            this.EndTask = endTask;
            this.CanAnimate = canAnimate;
            this.CanAnimateOnGetHit = canAnimateOnGetHit;
        }

        public string Name { get; private set; }
        public string StatusClass { get; private set; }
        public string StartTask { get; private set; }
        public string ApplyTask { get; private set; }
        public string EndTask { get; private set; }
        public bool CanAnimate { get; private set; }
        public bool CanAnimateOnGetHit { get; private set; }

        public static StatusViewDefinition GetEmpty(string name, string statusClass) {
            // All three task names are null, while CanAnimate and CanAnimateOnGetHit are both true
            // rather than false.
            return new StatusViewDefinition(name, statusClass, null, null, null, true, true);
        }

    }
}
