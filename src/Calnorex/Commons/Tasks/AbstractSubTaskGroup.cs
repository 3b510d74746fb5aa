using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// Base of the script groups. A group with a Condition runs its children only while that task
	/// parameter holds true (false when ConditionNegated); otherwise it ends at once.
	/// </summary>
	public abstract class AbstractSubTaskGroup : AbstractSubTask, ISubTaskGroup
	{
		protected readonly List<ISubTask> subTasks = new List<ISubTask> ();
		private readonly List<ISubTask> running = new List<ISubTask> ();

		protected AbstractSubTaskGroup () : base (null)
		{
		}

		public ITaskParameter Condition { get; set; }

		public bool ConditionNegated { get; set; }

		public List<ISubTask> Running {
			get { return running; }
		}

		/// <summary>
		/// The owner is handed on to every child, those added later included.
		/// </summary>
		public override TaskContainer Owner {
			get { return base.Owner; }
			set {
				base.Owner = value;
				foreach (ISubTask subTask in subTasks) {
					subTask.Owner = value;
				}
			}
		}

		public void AddSubTask (ISubTask subTask)
		{
			subTask.Owner = Owner;
			subTasks.Add (subTask);
		}

		public override IEnumerator Update ()
		{
			if (Condition != null && Equals (true, Condition.Value) == ConditionNegated) {
				yield break;
			}
			IEnumerator run = Run ();
			while (run.MoveNext ()) {
				yield return run.Current;
			}
		}

		protected abstract IEnumerator Run ();

		/// <summary>
		/// Moves a child on to its next wait: a child that is AtOnce runs through its yields. False
		/// once the child has ended.
		/// </summary>
		protected static bool Step (ISubTask subTask, IEnumerator update)
		{
			while (update.MoveNext ()) {
				if (!subTask.AtOnce ()) {
					return true;
				}
			}
			return false;
		}

		public override void Pause ()
		{
			running.ForEach (subTask => subTask.Pause ());
		}

		public override void Resume ()
		{
			running.ForEach (subTask => subTask.Resume ());
		}

		public override void Cancel ()
		{
			running.ForEach (subTask => subTask.Cancel ());
		}

		public override void Skip ()
		{
			running.ForEach (subTask => subTask.Skip ());
		}
	}
}
