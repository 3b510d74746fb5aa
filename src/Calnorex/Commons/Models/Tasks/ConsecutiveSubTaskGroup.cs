using System.Collections;
using Calnorex.Commons.Tasks;

namespace Calnorex.Commons.Models.Tasks
{
	/// <summary>
	/// Runs its children one after the other; each starts in the frame the one before ends, and
	/// what a child yields is handed on to whoever drives the task.
	/// </summary>
	public class ConsecutiveSubTaskGroup : AbstractSubTaskGroup
	{
		protected override IEnumerator Run ()
		{
			foreach (ISubTask subTask in subTasks) {
				Running.Add (subTask);
				IEnumerator update = subTask.Update ();
				while (Step (subTask, update)) {
					yield return update.Current;
				}
				Running.Remove (subTask);
			}
		}
	}
}
