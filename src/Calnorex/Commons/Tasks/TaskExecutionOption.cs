namespace Calnorex.Commons.Tasks
{
	/// <summary>
	/// How TaskManager.Execute treats the task given.
	/// </summary>
	public enum TaskExecutionOption
	{
		None
	}
}
