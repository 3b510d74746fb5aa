/*
 * Plays a sound whenever a named animation event fires on any of several actor views. Update
 * registers PlaySound on each view, but only when a soundId parameter is present. PlaySound looks
 * up the sound manager at call time and plays the sound by id or by name.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Triggers
{
  public class MultiPlaySoundEventTriggerSubTask : AbstractSubTask
  {
    private object soundId;

    public MultiPlaySoundEventTriggerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

    public override IEnumerator Update()
    {
      this.soundId = TryGetParameterValue<object>("soundId", null);

      if (this.soundId != null)
      {
        var eventName = GetParameterValue<string>("eventName");
        var timeout = TryGetParameterValue("timeout", float.MaxValue);

        var views = this.GetParameterValue<ActorViewController[]>("views");

        foreach (var view in views)
        {
          view.AddAnimationEventTrigger(new ActionAnimationEventTrigger(eventName, true, PlaySound, timeout));
        }
      }

      yield return null;
    }

    public void PlaySound()
    {
      var soundManager = Context.Instance.GetObject<SoundManager>("soundManager");

      // An int id plays only when it is above 0, so 0 or a negative id plays nothing; a string
      // plays by name, and any other type is ignored.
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
