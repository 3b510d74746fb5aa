/*
 * Plays a sound when a named animation event fires on one actor view. With no soundId parameter
 * nothing is registered, and eventName and the view are then never read.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Triggers
{
  public class PlaySoundEventTriggerSubTask : AbstractSubTask
  {
    private object soundId;

    public PlaySoundEventTriggerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

    public override IEnumerator Update()
    {
      this.soundId = TryGetParameterValue<object>("soundId", null);

      if (this.soundId != null)
      {
        var eventName = GetParameterValue<string>("eventName");
        var timeout = TryGetParameterValue("timeout", float.MaxValue);

        var viewController = this.GetParameterValue<ActorViewController>("actorViewController");

        viewController.AddAnimationEventTrigger(new ActionAnimationEventTrigger(eventName, true, PlaySound, timeout));
      }

      yield return null;
    }

    public void PlaySound()
    {
      var soundManager = Context.Instance.GetObject<SoundManager>("soundManager");

      // An int id must be positive to play, and a string is played by name; any other boxed type,
      // such as a long or a float, does nothing.
      if (soundId is int && (int)soundId > 0)
      {
        soundManager.PlaySound((int)soundId);
      }
      else if (soundId is string)
      {
        soundManager.PlaySound((string)soundId);
      }
    }
  }
}
