/*
 * Base for triggers keyed by an animation event name. Subclasses perform their effect in Trigger
 * and report the outcome through its bool result.
 */
namespace Calnorex.Commons.Actors.Triggers
{
    public abstract class AbstractAnimationEventTrigger
    {
        public AbstractAnimationEventTrigger(string eventName, bool oneShot)
        {
            EventName = eventName;
            OneShot = oneShot;
        }

        public string EventName { get; private set; }

        public bool OneShot { get; private set; }

        public abstract bool Trigger();
    }
}
