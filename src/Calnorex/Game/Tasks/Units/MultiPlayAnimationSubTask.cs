/*
 * Starts an animation on each of several actor views, pairing views with animation names by index.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Units
{
  public class MultiPlayAnimationSubTask : AbstractSubTask
  {
    public MultiPlayAnimationSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
    public override IEnumerator Update()
    {
      var views = GetParameterValue<ActorViewController[]>("views");
      var animations = TryGetParameterValue<string[]>("animationsNames", null);
      var blendingTime = TryGetParameterValue("blendingTime", 0f);
      var speed = TryGetParameterValue("speed", 1f);

      // With no names given, the task ends at once and no view is touched.
      if (animations == null || animations.Length == 0)
      {
        yield break;
      }

      for (var i = 0; i < views.Length; i++)
      {
        var animation = animations[i];
        // An empty name skips that view. A name such as "attack#1" splits into the state "attack"
        // on layer 1 and plays through PlayAnimationState, ignoring blending and speed. A plain
        // name uses PlayAnimation with blendingTime and speed. A non-numeric layer makes int.Parse
        // throw.
        if (!string.IsNullOrEmpty(animation))
        {
          var tokens = animation.Split('#');
          var layer = -1;
          
          if (tokens.Length > 1)
          {
            animation = tokens[0];
            layer = int.Parse(tokens[1]);
          }

          var view = views[i];
          if ( layer >= 0)
          {
            view.PlayAnimationState(animation, layer);
          }
          else
          {
            view.PlayAnimation(animation, blendingTime, speed);
          }
        }
      }
    }
  }
}
