namespace Calnorex.Commons.Tasks.Display
{
	/// <summary>
	/// No values: the task runs with the defaults its script declares.
	/// </summary>
	public class CustomDefaultTaskFlow
	{
	}
}
