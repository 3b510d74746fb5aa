/*
 * Standalone task that starts an animation on a view in Start. Unless told not to, Update then
 * waits for the view's "start" and "end" animation events before calling Success. The constructor
 * passes "Unit" plus the id to Require.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Units;
using System.Collections;

namespace Calnorex.Game.Tasks.Units
{	
	public class PlayAnimationTask : AbstractTask
	{
        private Unit unit;
        private string animation;
        private ActorViewController view;
        private bool waitForCompletion = true;
        
		public PlayAnimationTask(ActorViewController view, int id, string animation)
            : this(view, id, animation, true)
        { }

        public PlayAnimationTask(ActorViewController view, int id, string animation, bool waitForCompletion)
		{
            this.view = view;
            this.animation = animation;
            this.waitForCompletion = waitForCompletion;
            // For example, id 7 gives the requirement string "Unit7".
            Require("Unit" + id);
		}

        public override void Start(System.Action<ITask> OnSuccess, System.Action<ITask> OnCanceled, System.Action<ITask> OnSkipped, System.Action<ITask> OnError)
        {
            // The base Start receives the four callbacks before the animation is played.
            base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
            view.PlayAnimation(animation);
        }

        public override IEnumerator Update()
        {
            if (waitForCompletion)
            {
                while (view.GetAnimationEvent("start") == false)
                {              
                    yield return null;
                }

                while (view.GetAnimationEvent("end") == false)
                {              
                    yield return null;
                }
            }   

            // With waitForCompletion false, Success is reached on the first Update step.
            Success();

        }

		public override string ToString ()
		{
			return "[PlayAnimationTask] animation: " + animation;
		}

	}
}
