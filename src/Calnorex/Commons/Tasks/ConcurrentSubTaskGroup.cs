using System.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// Starts every child in the same frame, steps each once a frame, and ends when the last one
	/// has ended.
	/// </summary>
	public class ConcurrentSubTaskGroup : AbstractSubTaskGroup
	{
		protected override IEnumerator Run ()
		{
			var updates = new Dictionary<ISubTask, IEnumerator> ();
			foreach (ISubTask subTask in subTasks) {
				Running.Add (subTask);
				updates [subTask] = subTask.Update ();
			}
			while (Running.Count > 0) {
				foreach (ISubTask subTask in Running.ToArray ()) {
					if (!Step (subTask, updates [subTask])) {
						Running.Remove (subTask);
					}
				}
				if (Running.Count > 0) {
					yield return null;
				}
			}
		}
	}
}
