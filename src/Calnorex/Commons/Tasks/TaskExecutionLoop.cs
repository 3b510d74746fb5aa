namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// The frame phase in which TaskManager steps a task: Update, or LateUpdate for views that
	/// follow objects moved during Update.
	/// </summary>
	public enum TaskExecutionLoop
	{
		Update,
		LateUpdate
	}
}
