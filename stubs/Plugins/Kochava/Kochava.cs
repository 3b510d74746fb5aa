// Stands in for the Kochava SDK's Kochava class: only its log levels are used.
public class Kochava
{
	public enum DebugLogLevel
	{
		None,
		Error,
		Warn,
		Info,
		Debug,
		Trace
	}
}
